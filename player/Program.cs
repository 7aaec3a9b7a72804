/*
 * Runs one of the eighteen games from the console. Main checks the game name; Start clears the
 * engine, seeds Random, builds the scene through the game's Build and steps one frame. Main then
 * reads commands until the result function returns non-null or input ends. Command handles each
 * line: click finds an object by path or by its place among shown objects, clicks it and steps a
 * frame; wait steps the given seconds; show lists the shown objects through Line.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Scripts.Interface;
using UnityEngine;

namespace Player
{
    /// <summary>
    /// Does Unity's part for one game: builds its scene, starts it, and takes typed commands:
    /// click &lt;path&gt; [n], wait &lt;seconds&gt;, show. Prints the game's log, the sounds that play and, when it ends, its outcome.
    /// </summary>
    public static class Program
    {
        /// <summary>
        /// Maps the command-line name to the game's Build. Main checks names against these keys and
        /// lists them in its usage line.
        /// </summary>
        public static readonly Dictionary<string, Func<Func<GameResult>>> Games = new Dictionary<string, Func<Func<GameResult>>>
        {
            ["DinoMarkGame"] = Game1.Build,
            ["DinoEggGame"] = Game2.Build,
            ["MemoryShapeGame"] = Game3.Build,
            ["CastleMathGame"] = Game4.Build,
            ["RoboNumberSortGame"] = Game5.Build,
            ["LogicShapeGame"] = Game6.Build,
            ["BubuImageLetterGame"] = Game7.Build,
            ["CrayonsCalcGame"] = Game8.Build,
            ["FindGoodBankGame"] = Game9.Build,
            ["ObjectSubstractionCalcGame"] = Game10.Build,
            ["BalloonWordGame"] = Game11.Build,
            ["BalanceGlassCountGame"] = Game12.Build,
            ["FruitCalcGame"] = Game13.Build,
            ["MouseIcecreamGame"] = Game14.Build,
            ["LetterPaperGame"] = Game15.Build,
            ["BeeGoferNeighborNumberGame"] = Game16.Build,
            ["FlowerBeeShapeGame"] = Game17.Build,
            ["SeasonsGame"] = Game18.Build,
        };

        /// <summary>Builds the game's scene and runs its first frame; returns what reads its result.</summary>
        public static Func<GameResult> Start(string game, int seed)
        {
            EngineHost.Clear();
            // Seeded before the scene is built, so a given seed replays the same
            // UnityEngine.Random draws made during Build and the first frame.
            UnityEngine.Random.InitState(seed);
            Func<GameResult> result = null;
            // result is set only when Load runs the lambda; Start returns whatever result holds
            // after the first step.
            EngineHost.Load(() => result = Games[game]());
            EngineHost.Step(EngineHost.FrameTime);
            return result;
        }

        /// <summary>Runs one command; returns what it prints of its own.</summary>
        public static string Command(string line)
        {
            // RemoveEmptyEntries lets repeated spaces through; a blank line has no words and
            // reaches case null.
            string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
            switch (words.FirstOrDefault())
            {
                case "click":
                    // With a path alone, GameObject.Find does the lookup. With a number n, the nth
                    // (1-based) shown object at that path is taken, as in click Letter 3. An n of
                    // 0, an n past the last match, or a non-number gives null and the error below.
                    GameObject target = words.Length == 2 ? GameObject.Find(words[1])
                        : words.Length == 3 && int.TryParse(words[2], out int n) ? Shown().Where(go => go.IsAt(words[1])).ElementAtOrDefault(n - 1)
                        : null;
                    if (target == null) return "no such active object: " + string.Join(" ", words.Skip(1));
                    EngineHost.Click(target);
                    // Steps one frame after the click before the next command is read.
                    EngineHost.Step(EngineHost.FrameTime);
                    return null;
                case "wait":
                    // Parsed with the invariant culture, so 0.5 parses with a dot whatever the
                    // locale.
                    if (words.Length < 2 || !float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds))
                        return "wait takes a number of seconds";
                    EngineHost.Step(seconds);
                    return null;
                case "show":
                    return string.Join("\n", Shown().Select(Line));
                case null:
                    return null;
                default:
                    return "commands: click <path> [n], wait <seconds>, show";
            }
        }

        // the active objects in play, each root followed by its active children, depth first
        private static IEnumerable<GameObject> Shown() => EngineHost.Roots.SelectMany(Descendants);

        private static IEnumerable<GameObject> Descendants(GameObject go) =>
            Enumerable.Range(0, go.transform.childCount).Select(i => go.transform.GetChild(i).gameObject)
                .Where(child => child.activeSelf).SelectMany(Descendants).Prepend(go);

        private static string Line(GameObject go)
        {
            // Indents two spaces per '/' in Path, so an object at Nest/Place1 is indented two
            // spaces.
            string line = new string(' ', 2 * go.Path.Count(c => c == '/')) + go.name + " " + go.transform.position;
            SpriteRenderer sprite = go.GetComponent<SpriteRenderer>();
            if (sprite?.sprite != null) line += " sprite " + sprite.sprite.name;
            // Alpha is printed only when below 1, with two decimals in invariant format.
            if (sprite != null && sprite.color.a < 1) line += FormattableString.Invariant($" alpha {sprite.color.a:0.00}");
            Rigidbody2D body = go.GetComponent<Rigidbody2D>();
            // Rotation, with one decimal, is added for objects with a Rigidbody2D, such as the
            // balance's beam and pans.
            if (body != null) line += FormattableString.Invariant($" rotation {body.rotation:0.0}");
            return line;
        }

        public static int Main(string[] args)
        {
            if (args.Length < 1 || !Games.ContainsKey(args[0]))
            {
                Console.WriteLine("usage: player <game> [seed]; games: " + string.Join(", ", Games.Keys));
                return 2;
            }
            // Without a seed argument the tick count is used, so runs differ. A seed that is not
            // an integer makes int.Parse throw.
            Func<GameResult> result = Start(args[0], args.Length > 1 ? int.Parse(args[1]) : Environment.TickCount);
            string line;
            // Stops once the game has a result or input runs out. A command's own output is
            // printed; null prints nothing.
            while (result() == null && (line = Console.ReadLine()) != null)
            {
                string output = Command(line);
                if (output != null) Console.WriteLine(output);
            }
            // The exit code is 0 whether or not the game finished; only the usage case returns 2.
            Console.WriteLine(result() == null ? "(game still running)" : "GAME OVER: " + result());
            return 0;
        }
    }
}
