/*
 * Counts and logs navigation to a fixed set of screens: it hooks the ScreenStack's push callback,
 * logs an event for each tracked push, and LogSession reports the running count per screen.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using FENBENOR;

using Random = UnityEngine.Random;

namespace DiscoDave {
	public class NavigationAnalytics {
		IAnalytics _analytics;
		ScreenStack _screenStack;
		Dictionary<ScreenId, int> _trackedScreens;

		public NavigationAnalytics(ScreenStack screenStack, IAnalytics analytics) {
			_screenStack = screenStack;

			_analytics = analytics;

			_trackedScreens = new Dictionary<ScreenId, int> {
				{ Screens.MainMenu, 0 },
				{ Screens.Gameplay, 0 },
				{ Screens.Pause, 0 },
				{ Screens.GameOver, 0 },
				{ Screens.CharacterIAP, 0 },
				{ Screens.CharacterUnlock, 0 },
				{ Screens.Shop, 0 },
				{ Screens.Gift, 0 },
				{ Screens.RewardedVideo, 0 },
			};

			// Assignment replaces any handler already set on OnPush.
			_screenStack.OnPush = OnScreenStackPush;
		}

		void OnScreenStackPush(ScreenStack stack) {
			ScreenData data = stack.Top();
			// Screens missing from the dictionary are ignored, neither counted nor logged.
			if (_trackedScreens.ContainsKey(data.Id)) {
				_trackedScreens[data.Id]++;

				LogScreenPush(data.Id);
			}
		}

		void LogScreenPush(ScreenId id) {
			var evnt = new AnalyticsEvent("ScreenNavigation");
			evnt.Add("screen", id.ToString());
			_analytics.Log(evnt);
		}

		public void LogSession() {
			// Counts are never reset, so each call reports totals since construction.
			var evnt = new AnalyticsEvent("ScreenNavigationStats");
			foreach (var pair in _trackedScreens) {
				evnt.Add(pair.Key.ToString(), pair.Value);
			}
			_analytics.Log(evnt);
		}

	}
}
