using System;
using System.IO;
using System.Linq;
using DiscoDave.Host;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace DiscoDave.Tests {
    /// <summary>
    /// Each test starts the game from a fresh engine, a fresh PlayerPrefs file and seed 7, through
    /// the start's own scene and commands; the console is captured in Output.
    /// </summary>
    public abstract class GameTest : IDisposable {
        protected const string PLAYED_TUTORIAL = "{\"ints\":{\"PlayedTutorial\":1}}";
        static readonly TextWriter CONSOLE = Console.Out;

        protected readonly string Prefs = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".json");
        protected readonly StringWriter Output = new StringWriter();
        protected Session Session;

        protected void Start(string prefsJson = PLAYED_TUTORIAL, BuildConfigType config = BuildConfigType.Release) {
            if (prefsJson != null) {
                File.WriteAllText(Prefs, prefsJson);
            }
            Console.SetOut(Output);
            Session = new Session(config, 7, Prefs);
        }

        protected void Run(params string[] lines) {
            foreach (var line in lines) {
                Session.Run(line);
            }
        }

        protected string Show() {
            return Session.Show();
        }

        protected T Active<T>() where T : Component {
            return Session.Active<T>().FirstOrDefault();
        }

        protected PlayerProfile Profile {
            get { return Atlas.AtlasExtensions.Resolve<PlayerProfile>(); }
        }

        protected Tile DancerTile() {
            var position = Active<Character>().transform.position;
            return Active<Board>().Tiles.OrderBy(t => (t.transform.position - position).sqrMagnitude).First();
        }

        /// <summary>
        /// The colour index the dancer shows (the target), -1 before the first target.
        /// </summary>
        protected int Target() {
            return Active<Character>().Color - Character.CharacterColor.Red;
        }

        /// <summary>
        /// Presses the arrow key that moves the dancer onto a neighbouring tile that passes the
        /// test; false if none does.
        /// </summary>
        protected bool MoveTo(Func<Tile, bool> wanted) {
            var from = DancerTile();
            var board = Active<Board>();
            var moves = new[] {
                (KeyCode.UpArrow, board.GetTile(from.Line + 1, from.Column)),
                (KeyCode.DownArrow, board.GetTile(from.Line - 1, from.Column)),
                (KeyCode.RightArrow, board.GetTile(from.Line, from.Column + 1)),
                (KeyCode.LeftArrow, board.GetTile(from.Line, from.Column - 1)) };
            foreach (var (key, tile) in moves) {
                if (tile != null && wanted(tile)) {
                    Run("key " + key);
                    return true;
                }
            }
            return false;
        }

        public void Dispose() {
            Console.SetOut(CONSOLE);
            Engine.Reset();
            File.Delete(Prefs);
        }
    }
}
