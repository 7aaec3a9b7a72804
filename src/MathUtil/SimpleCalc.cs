using System;
using System.Collections.Generic;
using System.Linq;
using EduUtils.GameUtil;
using Random = UnityEngine.Random;

namespace MathUtil
{
    public enum CalcOperation { ADDITION, SUBSTRACTION }

    [Serializable]
    public class NumberRange
    {
        public int min, max;

        public NumberRange(int min, int max)
        {
            this.min = min;
            this.max = max;
        }

        public bool Contains(int number) => number >= min && number <= max;
    }

    public class SimpleCalc
    {
        public int FirstTerm { get; }
        public int SecondTerm { get; }
        public CalcOperation Operation { get; }

        public SimpleCalc(int firstTerm, int secondTerm, CalcOperation operation)
        {
            FirstTerm = firstTerm;
            SecondTerm = secondTerm;
            Operation = operation;
        }

        public int getResult() => Operation == CalcOperation.ADDITION ? FirstTerm + SecondTerm : FirstTerm - SecondTerm;

        public override string ToString() => $"{FirstTerm} {(Operation == CalcOperation.ADDITION ? "+" : "-")} {SecondTerm} = {getResult()}";
    }

    /// <summary>The scene's settings for a game's sums: the operation, the terms' range and the result's.</summary>
    [Serializable]
    public class SimpleCalcGenerator
    {
        public CalcOperation operation;
        public NumberRange termRange = new NumberRange(1, 9);
        public NumberRange resultRange = new NumberRange(1, 9);

        private List<SimpleCalc> calcs;
        private Randomizer calcRandom;

        /// <summary>Lists every calc of the operation whose terms and result lie within the ranges.</summary>
        public void Configure()
        {
            calcs = new List<SimpleCalc>();
            for (int first = termRange.min; first <= termRange.max; first++)
            {
                for (int second = termRange.min; second <= termRange.max; second++)
                {
                    var calc = new SimpleCalc(first, second, operation);
                    if (resultRange.Contains(calc.getResult())) calcs.Add(calc);
                }
            }
            calcRandom = new Randomizer(0, calcs.Count - 1);
        }

        /// <param name="noRepeat">no calc comes again before all have come</param>
        public SimpleCalc GenerateCalc(bool noRepeat) => calcs[noRepeat ? calcRandom.getRandom() : Random.Range(0, calcs.Count)];

        /// <summary>count numbers of the range other than the result, drawn among the closest to it.</summary>
        public static List<int> GenerateCloseNumbers(int result, NumberRange range, int count) =>
            Enumerable.Range(range.min, range.max - range.min + 1).Where(n => n != result)
                .OrderBy(n => Math.Max(Math.Abs(n - result), count)).ThenBy(n => Random.value)
                .Take(count).ToList();
    }
}
