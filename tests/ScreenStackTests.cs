/*
 * Checks ScreenStack's push and pop order using fake screens that write every lifecycle call into
 * one shared log. Root, Base and Full are built as screens that hide what lies beneath them; Over
 * and Popup are not. Log returns the entries so far and clears them, so each assertion sees only
 * the calls since the previous one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FENBENOR;
using Xunit;

namespace DiscoDave.Tests {
    public class ScreenStackTests {
        readonly List<string> _log = new List<string>();
        readonly Dictionary<string, Fake> _fakes = new Dictionary<string, Fake>();
        readonly ScreenStack _stack;

        class Fake : IScreen {
            public string Name;
            public List<string> Log;
            public Action Added = delegate { };
            public void Init() { }
            public void AddedToStack(ScreenParams paramz) { Log.Add(Name + "+"); Added(); }
            public void RemovedFromStack() { Log.Add(Name + "-"); }
            public void BecameVisible() { Log.Add(Name + " shown"); }
            public void BecameHidden() { Log.Add(Name + " hidden"); }
        }

        public ScreenStackTests() {
            var hides = new[] { "Root", "Base", "Full" };
            // The first ScreenProperties flag marks a screen as hiding the ones below it.
            _stack = new ScreenStack(new[] { "Root", "Base", "Over", "Full", "Popup" }.Select(n => {
                _fakes[n] = new Fake { Name = n, Log = _log };
                return new ScreenData(new ScreenId(n), _fakes[n], new ScreenProperties(hides.Contains(n), false));
            }).ToArray(), null);
        }

        void Push(params string[] names) {
            foreach (var n in names) _stack.Push(new ScreenId(n));
        }

        string Log() {
            var log = string.Join(", ", _log);
            _log.Clear();
            return log;
        }

        [Fact]
        public void AHidingScreenHidesDownToTheNextHidingOneAndPoppingItUncoversThem() {
            Push("Root", "Base", "Over");
            Assert.Equal("Root+, Root hidden, Base+, Over+", Log());

            Push("Full");
            // Pushing Full hides screens from the top down, Over then Base, and stops at Base
            // because Base itself hides Root.
            Assert.Equal("Over hidden, Base hidden, Full+", Log());

            _stack.Pop();
            _stack.Pop();
            // Popping Full shows the screens it hid. Popping Over after that changes no other
            // screen.
            Assert.Equal("Full-, Over shown, Base shown, Over-", Log());
        }

        [Fact]
        public void OnPushSeesEachPushedScreenOnTopEvenWhenItPushesAnother() {
            var tops = new List<string>();
            _stack.OnPush = s => tops.Add(s.Top().Id.ToString());
            // Over pushes Popup from inside AddedToStack. Even so, OnPush runs once per push, each
            // time with the screen just pushed on top.
            _fakes["Over"].Added = () => Push("Popup");

            Push("Base", "Over");
            Assert.Equal(new[] { "Base", "Over", "Popup" }, tops);
        }
    }
}
