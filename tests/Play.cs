using System;
using System.Linq;
using Player;
using Scripts.Interface;
using UnityEngine;
using Xunit;

// the engine stand-in is one simulated world: one test at a time
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>Plays a game through the player's own commands, as a person types them.</summary>
    public class Play
    {
        public readonly Func<GameResult> Result;
        private readonly System.IO.StringWriter printed = new System.IO.StringWriter();

        public Play(string game, int seed = 1)
        {
            // Output is captured before the game starts, so its first sounds are recorded.
            Console.SetOut(printed);
            Result = Program.Start(game, seed);
        }

        /// <summary>The last voice heard (sounds other than the good and bad effects).</summary>
        public string Heard() => printed.ToString().Split('\n').Select(l => l.Trim())
            .Last(l => l.StartsWith("[sound] ") && l != "[sound] good" && l != "[sound] bad").Substring(8);

        public Play Click(params string[] paths)
        {
            // Any reply to a click is an error and fails the test.
            foreach (string path in paths) Assert.Null(Program.Command("click " + path));
            return this;
        }

        public Play Wait(float seconds)
        {
            // Invariant culture keeps "0.5" from becoming "0,5".
            Program.Command("wait " + seconds.ToString(System.Globalization.CultureInfo.InvariantCulture));
            return this;
        }

        public static T Find<T>(string path) => GameObject.Find(path).GetComponent<T>();

        public static int Count(string name) => UnityEngine.Object.FindObjectsOfType<Transform>().Count(t => t.name == name);

        public static bool Shown(string path) => GameObject.Find(path) != null;

        public static int Lives() => Find<EduUtils.GameUtil.LifeHUD>("Lives").lifes.Count(l => l.activeSelf);

        /// <summary>Plays rounds until the game ends; fails if it does not within the given number.</summary>
        public GameResult Until(int rounds, Action round)
        {
            // Stops as soon as there is a result, so round never runs after the game ends.
            for (int i = 0; i < rounds && Result() == null; i++) round();
            Assert.NotNull(Result());
            return Result();
        }
    }
}
