using System;
using System.Collections.Generic;
using System.Linq;

namespace FENBENOR {
    /// <summary>
    /// Screen router: a stack of registered screens. A screen whose properties say HidesScreensUnder
    /// hides the screens below it, down to and including the next one that hides screens too.
    /// </summary>
    public class ScreenStack {
        private ScreenData[] _screens;
        private List<ScreenData> _stack = new List<ScreenData>();

        public ScreenStack(ScreenData[] screens, Coroutines coroutines) {
            _screens = screens;
        }

        /// <summary>
        /// Called after every push, with the pushed screen on top. Starts empty so it is never null.
        /// </summary>
        public Action<ScreenStack> OnPush = delegate { };

        public IEnumerable<IScreen> Screens() {
            return _screens.Select(x => x.Screen);
        }

        public IScreen Get(ScreenId id) {
            return Array.Find(_screens, x => x.Id.Equals(id)).Screen;
        }

        public ScreenData Top() {
            return _stack[_stack.Count - 1];
        }

        public void Push(ScreenId id, ScreenParams paramz = default(ScreenParams)) {
            var data = Array.Find(_screens, x => x.Id.Equals(id));
            if (data.Properties.HidesScreensUnder) {
                foreach (var covered in Covered()) {
                    covered.Screen.BecameHidden();
                }
            }
            _stack.Add(data);
            // Before AddedToStack, which may push further screens: OnPush sees this one on top.
            OnPush(this);
            data.Screen.AddedToStack(paramz);
        }

        public void Pop() {
            var top = Top();
            _stack.RemoveAt(_stack.Count - 1);
            top.Screen.RemovedFromStack();
            if (top.Properties.HidesScreensUnder) {
                foreach (var uncovered in Covered()) {
                    uncovered.Screen.BecameVisible();
                }
            }
        }

        public void PopUntil(ScreenId id) {
            while (!Top().Id.Equals(id)) {
                Pop();
            }
        }

        /// <summary>
        /// The visible screens, from the top down to and including the nearest one that hides the
        /// screens under it.
        /// </summary>
        IEnumerable<ScreenData> Covered() {
            for (int i = _stack.Count - 1; i >= 0; i--) {
                yield return _stack[i];
                if (_stack[i].Properties.HidesScreensUnder) {
                    yield break;
                }
            }
        }
    }
}
