/*
 * Identifies a tutorial event by name; equality compares names with ordinal, case-sensitive string
 * comparison.
 */
using System;

namespace DiscoDave {
    public struct TutorialEvent : IEquatable<TutorialEvent> {
        string _name;

        public TutorialEvent(string name) {
            _name = name;
        }

        public bool Equals(TutorialEvent other) {
            return _name.Equals(other._name);
        }
    }
}
