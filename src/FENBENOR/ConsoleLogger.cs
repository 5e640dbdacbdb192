using UnityEngine;

namespace FENBENOR {
	/// <summary>
	/// Messages are written to console with Debug.Log
	/// </summary>
	public class ConsoleLogger: ILogger {
		public ConsoleLogger() {
		}

		/// <summary>
		/// Writes each message through Debug.Log.
		/// </summary>
		public void Log(string message) {
			Debug.Log(message);
		}
	}
}
