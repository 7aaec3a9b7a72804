/*
 * Builds the subtraction scene: three term displays, a ten-crayon row for the first term and one
 * for the result, a check button, a nine-key keyboard and a subtraction generator. Cursor, Crayons
 * and Keyboard are public because Game8 and Game13 build the same pieces through them, so changing
 * them changes those scenes too.
 */
using System;
using EduUtils.Visual;
using Games.Game10;
using MathUtil;
using Scripts.Interface;
using UnityEngine;
using static Player.Scene;

namespace Player
{
    /// <summary>ObjectSubstractionCalcGame's scene: the sum's numbers, crayons, the line prefab, the keyboard.</summary>
    public static class Game10
    {
        public static Func<GameResult> Build()
        {
            ObjectSubstractionCalcGame game = Add<ObjectSubstractionCalcGame>("ObjectSubstractionCalcGame");
            game.goodFXClip = Clip("good");
            game.badFXClip = Clip("bad");
            game._blinker = Cursor(4, 3);
            game.line = Prefab(Obj("Line"));
            game.starsFX = Stars();
            game.firstTerm = Number("FirstTerm", -4, 3);
            game.secondTerm = Number("SecondTerm", -2, 3);
            game.resultTerm = Number("ResultTerm", 2, 3);
            game.firstCrayonsArray = Crayons("Crayon", 0);
            game.resultCrayonsArray = Crayons("ResultCrayon", -2);
            game.checkButton = Obj("Check", null, 7, -4);
            game.keyboard = Keyboard(9);
            // Only the operation is set here. The term and result ranges keep the generator's
            // initial values, unlike Game8's addition, which sets both.
            game.simpleCalc = new SimpleCalcGenerator { operation = CalcOperation.SUBSTRACTION };
            game.lifeHUD = Lives();
            game.toAsk = 3;
            return Watch(game);
        }

        /// <summary>
        /// Adds a Blinker at (x, y) and gives its object a SpriteRenderer as well; Game8 and Game13
        /// call this too.
        /// </summary>
        public static Blinker Cursor(float x, float y)
        {
            Blinker cursor = Add<Blinker>("Cursor", null, x, y);
            cursor.gameObject.AddComponent<SpriteRenderer>();
            return cursor;
        }

        public static ObjectSequence[] Crayons(string name, float y)
        {
            GameObject row = Obj(name + "s", null, -5, y);
            // Names run from name1 to name10 under a parent called name + "s" (Crayon1 to Crayon10
            // under Crayons). Each sits at x = i along the row and can show one of four colours.
            return Row(10, i => Seq(name + (i + 1), row, i, 0, "Red", "Blue", "Yellow", "Green"));
        }

        /// <summary>Keys 1 to count (a key's value is its place) and the erase key.</summary>
        public static MathKeyboard Keyboard(int count)
        {
            MathKeyboard keyboard = Add<MathKeyboard>("Keyboard", null, -5, -4);
            // Keyboard(9) makes Key1 to Key9 at x 0 to 8, so the erase key at x = count sits right
            // after the last number key.
            keyboard.numberKeys = Row(count, i => Obj("Key" + (i + 1), keyboard.gameObject, i));
            keyboard.eraseKey = Obj("Erase", keyboard.gameObject, count);
            return keyboard;
        }
    }
}
