/*
 * Builds the fruit-calculation scene with two FruitCalc parts, an AdditionCalc and a
 * SubstractionCalc, which draw their terms as rows of fruit. Both parts share one set of number
 * displays and operator signs, so the scene has a single row of numbers whichever calculation is
 * in play. Three answer buttons and a blinking cursor from Game10 complete it.
 */
using System;
using EduUtils.GameUtil;
using EduUtils.Visual;
using Games.Game13;
using MathUtil;
using Scripts.Interface;
using UnityEngine;
using static Player.Scene;

namespace Player
{
    /// <summary>FruitCalcGame's scene: one addition and one subtraction drawn with fruits, three answer buttons.</summary>
    public static class Game13
    {
        private static readonly string[] fruitKinds = { "Apple", "Pear", "Orange" };

        public static Func<GameResult> Build()
        {
            FruitCalcGame game = Add<FruitCalcGame>("FruitCalcGame");
            game.goodFXClip = Clip("good");
            game.badFXClip = Clip("bad");
            game.starsFX = Stars();
            game.blinker = Game10.Cursor(3, 3);
            game.blinker.blink = true;
            // Answer buttons sit at x = -3, 0 and 3, each a sequence over Numbers(0, 10).
            game.AnswerButtons = Row(3, i => Seq("Answer" + (i + 1), null, -3 + i * 3, -4, Numbers(0, 10)));
            foreach (ObjectSequence button in game.AnswerButtons) button.gameObject.AddComponent<ObjectResetter>();
            ObjectSequence first = Seq("FirstTerm", null, -3, 3, Numbers(0, 10)), second = Seq("SecondTerm", null, -1, 3, Numbers(0, 10));
            ObjectSequence result = Seq("ResultTerm", null, 3, 3, Numbers(0, 10));
            // Plus and Minus are placed at the same point, (-2, 3), and both are handed to each
            // calc.
            GameObject[] operators = { Obj("Plus", null, -2, 3), Obj("Minus", null, -2, 3) };

            AdditionCalc addition = Add<AdditionCalc>("Addition");
            addition.leftTermFruits = Fruits("LeftFruit", addition.gameObject, 5, 1);
            addition.rightTermFruits = Fruits("RightFruit", addition.gameObject, 5, 0);
            // Fruits puts fruit i at x = -4 + i, so the nine result fruits span -4 to 4 and the
            // five-fruit term rows span -4 to 0.
            addition.resultFruits = Fruits("ResultFruit", addition.gameObject, 9, -2);
            addition.plus = Obj("FruitPlus", addition.gameObject, 0, 0.5f);
            // Addition terms are bounded by NumberRange(1, 5), the same count as the five fruits
            // per term row. The subtraction's generator gets no range.
            addition.calcGenerator = new SimpleCalcGenerator { operation = CalcOperation.ADDITION, termRange = new NumberRange(1, 5) };

            SubstractionCalc subtraction = Add<SubstractionCalc>("Subtraction");
            subtraction.fruits = Fruits("Fruit", subtraction.gameObject, 9, 1);
            subtraction.resultFruits = Fruits("ResultFruit", subtraction.gameObject, 9, -2);
            subtraction.calcGenerator = new SimpleCalcGenerator { operation = CalcOperation.SUBSTRACTION };

            game.fruitCalcs = new FruitCalc[] { addition, subtraction };
            // Each calc gets the same four objects, so changing first, second, result or operators
            // affects both calculations.
            foreach (FruitCalc calc in game.fruitCalcs)
            {
                (calc.firstTerm, calc.secondTerm, calc.resultTerm, calc.operators) = (first, second, result, operators);
            }
            game.lifeHUD = Lives();
            game.toAsk = 3;
            return Watch(game);
        }

        // each fruit kind holds a bubble, shown on the fruits a subtraction takes away
        private static ObjectSequence[] Fruits(string name, GameObject parent, int count, float y) => Row(count, i =>
        {
            ObjectSequence fruit = Seq(name + (i + 1), parent, -4 + i, y, fruitKinds);
            // Each of the three fruit kinds gets a hidden Bubble, so the bubble belongs to
            // whichever kind the fruit shows.
            foreach (GameObject kind in fruit.children) Obj("Bubble", kind, active: false);
            return fruit;
        });
    }
}
