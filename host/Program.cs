/*
 * Reads options in pairs, makes sure the prefs folder exists and builds a Session. It then runs
 * each line of standard input until a command returns false. If input ends first, it sends quit
 * itself so the game still gets its quit event.
 */
using System;
using System.IO;

namespace DiscoDave.Host {
    /// <summary>
    /// The start: builds the scene, then plays the command lines of standard input.
    /// Options: --config Debug|Release, --seed N, --prefs FILE.
    /// </summary>
    public static class Program {
        public static int Main(string[] args) {
            var config = BuildConfigType.Release;
            int seed = 0;
            string prefs = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "DiscoDave", "prefs.json");
            // A trailing option with no value is ignored. An unknown option exits with code 2. A
            // bad value makes Enum.Parse or int.Parse throw.
            for (int i = 0; i + 1 < args.Length; i += 2) {
                switch (args[i]) {
                    case "--config": config = Enum.Parse<BuildConfigType>(args[i + 1]); break;
                    case "--seed": seed = int.Parse(args[i + 1]); break;
                    case "--prefs": prefs = args[i + 1]; break;
                    default: Console.Error.WriteLine("unknown option " + args[i]); return 2;
                }
            }
            // GetFullPath lets a bare file name such as prefs.json resolve to the working folder.
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(prefs)));

            var session = new Session(config, seed, prefs);
            string line;
            while ((line = Console.ReadLine()) != null) {
                if (!session.Run(line)) {
                    return 0;
                }
            }
            session.Run("quit");
            return 0;
        }
    }
}
