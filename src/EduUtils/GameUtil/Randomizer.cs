using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace EduUtils.GameUtil
{
    /// <summary>The numbers of a range that are blocked: drawn already, or blocked by hand.</summary>
    public class RandomRule
    {
        internal readonly int min, max;
        private readonly HashSet<int> blocked = new HashSet<int>();
        private int lastBlock;

        public RandomRule(int min, int max)
        {
            this.min = min;
            this.max = max;
        }

        public void addBlock(int number) => blocked.Add(number);

        /// <summary>The last number drawn.</summary>
        public int getLastBlock() => lastBlock;

        public bool hasNumbersLeft() => NumbersLeft().Count > 0;

        public void Reset() => blocked.Clear();

        internal List<int> NumbersLeft() => Enumerable.Range(min, max - min + 1).Where(n => !blocked.Contains(n)).ToList();

        internal int Use(int number)
        {
            addBlock(number);
            return lastBlock = number;
        }
    }

    /// <summary>Draws numbers of a range (max included), or indexes of an array, without repeating them.</summary>
    public class Randomizer
    {
        public readonly RandomRule randomRule;
        private readonly bool autoReset;

        /// <param name="autoReset">when all the numbers are drawn, start again by itself</param>
        public Randomizer(int min, int max, bool autoReset = false)
        {
            randomRule = new RandomRule(min, max);
            this.autoReset = autoReset;
        }

        public Randomizer(System.Array array, bool autoReset = false) : this(0, array.Length - 1, autoReset) { }

        /// <summary>
        /// A number not drawn nor blocked yet. When none is left the rule starts again if this randomizer resets by
        /// itself or <paramref name="reset"/> is set; else any number of the range comes, and the rule stays used up.
        /// </summary>
        public int getRandom(bool reset = true)
        {
            List<int> left = randomRule.NumbersLeft();
            if (left.Count == 0)
            {
                if (!autoReset && !reset)
                {
                    return randomRule.Use(Random.Range(randomRule.min, randomRule.max + 1));
                }
                randomRule.Reset();
                left = randomRule.NumbersLeft();
            }
            return randomRule.Use(left[Random.Range(0, left.Count)]);
        }
    }
}
