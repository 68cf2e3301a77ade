/*
 * Starts the game and then turns each line of standard input into one call on Game. Arguments are
 * read first: a bad option or an unknown language name prints a usage message and exits with 2.
 * After that, the loop echoes each command, runs it, adds one second of frames and prints the
 * screen. A rejected command prints only its message and leaves time where it was. Leaving the
 * loop by quit or end of input saves the prefs and returns 0.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;

namespace Host
{
    /// <summary>
    /// Starts the game and reads commands, one a line, until "quit" or the end of input; after each
    /// it runs a second of frames and prints the screen.
    /// Options: --prefs FILE (default playerprefs.json here), --language NAME (a SystemLanguage).
    /// Commands: tap NAME, draw PANEL PANEL..., swipe left|right, wait SECONDS, pause, resume, quit.
    /// </summary>
    internal static class Program
    {
        private static int Main(string[] args)
        {
            string prefs = "playerprefs.json";
            string language = null;
            try
            {
                for (int i = 0; i < args.Length; i++)
                {
                    // An option counts only when a value follows it, so a trailing "--prefs" with
                    // nothing after it falls to the unknown-option error.
                    if (args[i] == "--prefs" && i + 1 < args.Length)
                    {
                        prefs = args[++i];
                    }
                    else if (args[i] == "--language" && i + 1 < args.Length)
                    {
                        language = args[++i];
                    }
                    else
                    {
                        throw new ArgumentException("Unknown option " + args[i]);
                    }
                }
                // The path is made absolute against the working directory before the game starts.
                PlayerPrefs.FilePath = Path.GetFullPath(prefs);
                // Enum.Parse raises ArgumentException for a language name that isn't a
                // SystemLanguage member, so that case also gets the usage message and exit code 2.
                Game.Launch(language);
            }
            catch (ArgumentException e)
            {
                Console.Error.WriteLine(e.Message);
                Console.Error.WriteLine("usage: Host [--prefs FILE] [--language NAME]");
                return 2;
            }
            Console.WriteLine(Game.ScreenText());

            string line;
            while ((line = Console.ReadLine()) != null)
            {
                // Only spaces separate words, and runs of them collapse: "tap  Level1" gives
                // ["tap", "Level1"].
                var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
                if (words.Length == 0)
                {
                    continue;
                }
                // Blank lines never reach this echo, so they print nothing at all.
                Console.WriteLine();
                Console.WriteLine("> " + line.Trim());
                if (words[0] == "quit")
                {
                    break;
                }
                try
                {
                    Run(words);
                }
                catch (Exception e) when (e is ArgumentException || e is FormatException)
                {
                    Console.WriteLine(e.Message);
                    continue;
                }
                // This second comes on top of whatever the command ran itself, so "wait 2" moves
                // time on three seconds.
                EngineLoop.Run(1f);
                Console.WriteLine(Game.ScreenText());
            }
            Game.Quit();
            return 0;
        }

        private static void Run(string[] words)
        {
            var rest = words.Skip(1).ToArray();
            switch (words[0])
            {
                // A wrong word count fails its when guard and lands in default: "tap" with no name
                // prints the command list.
                case "tap" when rest.Length == 1:
                    Game.Tap(rest[0]);
                    break;
                case "draw" when rest.Length > 0:
                    Game.Draw(rest);
                    break;
                case "swipe" when rest.Length == 1:
                    Game.Swipe(rest[0]);
                    break;
                case "wait" when rest.Length == 1:
                    // Invariant culture means "0.5" parses the same on any machine locale; "abc"
                    // raises FormatException, which Main reports.
                    Game.Wait(float.Parse(rest[0], System.Globalization.CultureInfo.InvariantCulture));
                    break;
                // pause and resume have no guard, so any extra words after them are ignored.
                case "pause":
                    Game.Pause();
                    break;
                case "resume":
                    Game.Resume();
                    break;
                default:
                    throw new ArgumentException(
                        "Commands: tap NAME, draw PANEL PANEL..., swipe left|right, wait SECONDS, pause, resume, quit");
            }
        }
    }
}
