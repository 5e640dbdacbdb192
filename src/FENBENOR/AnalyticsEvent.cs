/*
 * Builds a named analytics event whose parameters sit in one dictionary; each Add returns the same
 * instance so calls chain, and AsDict returns that dictionary itself.
 */
using System.Collections;
using System.Collections.Generic;

namespace FENBENOR {

    public class AnalyticsEvent {
        public IDictionary<string, object> _dict;

        public AnalyticsEvent(string name) {
            Name = name;
            _dict = new Dictionary<string, object>();
        }

        public string Name {
            get; private set;
        }

        public AnalyticsEvent Add(string key, string value) { 
            // A key already present makes Dictionary.Add throw ArgumentException, so each key can
            // be added once per event.
            _dict.Add(key, value);
            return this;
        }

        public AnalyticsEvent Add(string key, float value) {
            _dict.Add(key, value);
            return this;
        }

        public IDictionary<string, object> AsDict() {
            return _dict;
        }

    }
}
