using System;
using System.Collections.Generic;
using System.Linq;

namespace FENBENOR {
    /// <summary>
    /// Picker that shuffles the list of objects to return and finds first object that passes the filter predicate.
	/// As fallback it uses defaultz. Use this object only with Ads class.
    /// </summary>
    public class RandomPicker<T> : IPicker<T> where T: class {
        /// <summary>
        /// This is a private copy of the constructor's sequence, and each Pick reorders it in
        /// place.
        /// </summary>
        private List<T> _elements;
        private Func<T,bool> _predicate;
        private T _defaultz;

        /// <summary>
        /// defaultz must be non-null for callers that dereference the result, because it is
        /// returned whenever no element passes.
        /// </summary>
        public RandomPicker(IEnumerable<T> elements, Func<T,bool> predicate, T defaultz) {
            _elements = new List<T>(elements);
            _predicate = predicate;
            _defaultz = defaultz;
        }

        /// <summary>
        /// Every Pick re-runs the predicate. For ads, that means calling HasAd on networks until
        /// one passes.
        /// </summary>
        public T Pick() {
            _elements.Shuffle();
            var element = _elements.FirstOrDefault(_predicate);
            return element ?? _defaultz;
        }
    }
}
