/*
 * Plays the engine's side for scripted commands. The constructor resets the engine, seeds Random
 * and builds the scene, and the engine's SceneBuilder hook rebuilds into Main. Run echoes each
 * command and turns it into input frames, button presses, focus and pause events, or a text dump
 * of what is on view. Each step advances one fixed FRAME of time. An exception inside a command is
 * printed and the session goes on.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

namespace DiscoDave.Host {
    /// <summary>
    /// Does the engine's part: loads the scene, steps frames of 1/30 s and turns each command line
    /// into what a player does.
    /// </summary>
    public class Session {
        /// <summary>
        /// 30 steps make one second, so Wait(1) runs 30 frames.
        /// </summary>
        public const float FRAME = 1f / 30f;
        /// <summary>
        /// Computed once from the size Screen reports when Session is first used; integer division
        /// gives whole pixels.
        /// </summary>
        static readonly Vector3 CENTRE = new Vector3(Screen.width / 2, Screen.height / 2, 0);

        public Main Main { get; private set; }

        public Session(BuildConfigType config, int seed, string prefsPath) {
            Engine.Reset();
            // The same seed gives the same tile colours, targets and coin spots in every run.
            UnityEngine.Random.InitState(seed);
            Engine.PrefsPath = prefsPath;
            Engine.SceneBuilder = () => Main = SceneBuilder.Build(config);
            Main = SceneBuilder.Build(config);
        }

        /// <summary>
        /// Runs one command; false once the player quits.
        /// </summary>
        public bool Run(string line) {
            // Blank lines and # comments are skipped without an echo.
            line = line.Trim();
            if (line.Length == 0 || line.StartsWith("#")) {
                return true;
            }
            Console.WriteLine("> " + line);
            // Only the first space splits, so swipe keeps both of its numbers in arg.
            var parts = line.Split(' ', 2);
            string arg = parts.Length > 1 ? parts[1].Trim() : string.Empty;
            try {
                switch (parts[0]) {
                    // InvariantCulture makes "0.5" parse the same on any machine locale.
                    case "wait": Wait(float.Parse(arg, CultureInfo.InvariantCulture)); break;
                    case "tap": Tap(arg); break;
                    case "click": Click(arg); break;
                    // A key is one frame with that key down and the mouse up at the centre.
                    case "key": Frame(new[] { Enum.Parse<KeyCode>(arg) }, false, false, CENTRE); break;
                    case "swipe": Swipe(arg); break;
                    // Focus is lost before the pause; resume does the reverse.
                    case "pause": Engine.SendApplicationFocus(false); Engine.SendApplicationPause(true); break;
                    case "resume": Engine.SendApplicationPause(false); Engine.SendApplicationFocus(true); break;
                    case "show": Console.Write(Show()); break;
                    case "quit": Engine.SendApplicationQuit(); return false;
                    default: Console.WriteLine("error: unknown command " + parts[0]); break;
                }
            } catch (Exception e) {
                // A TargetInvocationException is unwrapped so the underlying failure's message is
                // printed.
                Console.WriteLine("error: " + (e is TargetInvocationException ? e.InnerException : e).Message);
            }
            return true;
        }

        public void Wait(float seconds) {
            // Rounds to whole frames. 0.5 s gives 15 steps, and 0.01 s gives 0 steps, so nothing
            // happens.
            for (int i = (int)Math.Round(seconds / FRAME); i > 0; i--) {
                Engine.Step(FRAME);
            }
        }

        void Frame(KeyCode[] keys, bool mouseDown, bool mouseHeld, Vector3 mouse) {
            Engine.SetInput(keys, mouseDown, mouseHeld, mouse);
            Engine.Step(FRAME);
        }

        /// <summary>
        /// A drag from the screen's centre: pressed, halfway, at the end, over three frames.
        /// </summary>
        void Swipe(string arg) {
            // Expects dx and dy in pixels. A missing number throws, and Run reports it.
            var d = arg.Split(' ', StringSplitOptions.RemoveEmptyEntries).Select(x => float.Parse(x, CultureInfo.InvariantCulture)).ToArray();
            var delta = new Vector3(d[0], d[1], 0);
            // Swipe 100 0 presses at the centre, holds at +50 x, then holds at +100 x.
            Frame(new KeyCode[0], true, true, CENTRE);
            Frame(new KeyCode[0], false, true, CENTRE + delta / 2);
            Frame(new KeyCode[0], false, true, CENTRE + delta);
        }

        /// <summary>
        /// The button on view that the scene wires to Type.Method.
        /// </summary>
        void Tap(string arg) {
            // Buttons missing from Handlers give null and never match a text argument.
            Press(OnView().FirstOrDefault(b => SceneBuilder.Handlers.GetValueOrDefault(b) == arg), arg);
        }

        /// <summary>
        /// The button on view named so, or whose own or neighbouring Text shows the name.
        /// </summary>
        void Click(string name) {
            // Matches the object name, a Text below the button, or a Text that shares the button's
            // parent.
            Press(OnView().FirstOrDefault(b => b.name == name
                || b.GetComponentsInChildren<Text>().Any(t => t.text == name)
                || b.transform.parent != null && b.transform.parent.GetComponentsInChildren<Text>().Any(t => t.transform.parent == b.transform.parent && t.text == name)), name);
        }

        /// <summary>
        /// The active buttons; a panel on top of the stack covers the buttons of the screens under it.
        /// </summary>
        IEnumerable<Button> OnView() {
            var stack = (FENBENOR.ScreenStack)typeof(Main).GetField("_screenStack", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(Main);
            // If the top entry's Screen is not a MonoBehaviour, active buttons anywhere count.
            var top = stack.Top().Screen as MonoBehaviour;
            // Without true, GetComponentsInChildren returns only active buttons.
            return top == null ? Active<Button>() : top.GetComponentsInChildren<Button>();
        }

        /// <summary>
        /// Checks that a button was found, then that it is interactable, before invoking its
        /// listeners.
        /// </summary>
        void Press(Button button, string name) {
            if (button == null) {
                Console.WriteLine("error: no active button " + name);
            } else if (!button.interactable) {
                Console.WriteLine("error: button " + name + " is not interactable");
            } else {
                button.onClick.Invoke();
            }
        }

        public IEnumerable<T> Active<T>() where T : Component {
            // Inactive roots are skipped, and ToList snapshots the result before anything else
            // changes the scene.
            return Engine.Roots.Where(r => r.activeInHierarchy).SelectMany(r => r.GetComponentsInChildren<T>()).ToList();
        }

        /// <summary>
        /// What a player sees: each active screen with its active texts, and during a round the
        /// board's colour indexes with the dancer (D) and the coin ($).
        /// </summary>
        public string Show() {
            var sb = new StringBuilder();
            // Screens come from Main's private fields and are listed only while their panel is
            // active in the hierarchy.
            var screens = typeof(Main).GetFields(BindingFlags.Instance | BindingFlags.NonPublic)
                .Select(f => f.GetValue(Main)).OfType<MonoBehaviour>().Where(s => s is FENBENOR.IScreen && s.gameObject.activeInHierarchy);
            foreach (var screen in screens) {
                sb.AppendLine("[" + screen.GetType().Name + "]");
                // Only enabled, non-empty texts are shown. Newlines become spaces so each text
                // prints on one line.
                foreach (var text in screen.GetComponentsInChildren<Text>().Where(t => t.enabled && t.text.Length > 0)) {
                    sb.AppendLine("  " + PathOf(text.transform, screen.transform) + ": " + text.text.Replace("\n", " "));
                }
                if (screen is GameplayScreen) {
                    ShowBoard(sb);
                }
            }
            return sb.ToString();
        }

        void ShowBoard(StringBuilder sb) {
            // First throws when no board is active, and Run reports it.
            var board = Active<Board>().First();
            var dancer = Active<Character>().FirstOrDefault();
            sb.AppendLine("  board (0 Red, 1 Yellow, 2 Green, 3 Blue), dancer " + (dancer == null ? "none" : dancer.Color.ToString()) + ":");
            Tile dancerTile = dancer == null ? null : Nearest(board, dancer.transform.position);
            Tile coinTile = board.Coin.activeInHierarchy ? Nearest(board, board.Coin.transform.position) : null;
            foreach (var line in board.Tiles.GroupBy(t => t.Line).OrderByDescending(g => g.Key)) {
                sb.Append("  ");
                foreach (var tile in line.OrderBy(t => t.Column)) {
                    // Each tile prints its colour index plus D, $ or a space. D wins when the
                    // dancer and coin share a tile.
                    sb.Append(" " + tile.ColorIndex + (tile == dancerTile ? "D" : tile == coinTile ? "$" : " "));
                }
                sb.AppendLine();
            }
        }

        /// <summary>
        /// Compares only x and z squared distances, so height is left out.
        /// </summary>
        static Tile Nearest(Board board, Vector3 position) {
            return board.Tiles.OrderBy(t => {
                var d = t.transform.position - position;
                return d.x * d.x + d.z * d.z;
            }).First();
        }

        static string PathOf(Transform t, Transform root) {
            // Joins names below root with '/', such as _statsBanner/_highScore. Without root above
            // it, the path climbs to the scene root.
            return t.parent == root || t.parent == null ? t.name : PathOf(t.parent, root) + "/" + t.name;
        }
    }
}
