using System;
using UnityEngine;
using UnityEngine.UI;

namespace FENBENOR {
	/// <summary>
	/// Place UGUI text component in scene. Logger will then log to UI - for platforms that do not support Debug.Log logging. 
	/// </summary>
	public class Logger: ILogger {
		private Text _text;

		public Logger(Text text) {
			_text = text;
		}

		/// <summary>
		/// Appends without limit, so the Text grows with every message.
		/// </summary>
		public void Log(string message) {
			_text.text += message + Environment.NewLine;
		}
	}
}
