/*
 * Builds the addition scene on Game10's helpers: three ten-crayon rows, the term displays,
 * Game10's cursor and a ten-key keyboard. The generator draws terms from NumberRange(1, 5) and
 * results from NumberRange(1, 10).
 */
using System;
using Games.Game8;
using MathUtil;
using Scripts.Interface;
using static Player.Scene;

namespace Player
{
    /// <summary>CrayonsCalcGame's scene: an addition's numbers and crayons, the keyboard, check.</summary>
    public static class Game8
    {
        public static Func<GameResult> Build()
        {
            CrayonsCalcGame game = Add<CrayonsCalcGame>("CrayonsCalcGame");
            game.goodFXClip = Clip("good");
            game.badFXClip = Clip("bad");
            game._blinker = Game10.Cursor(4, 3);
            game.starsFX = Stars();
            game.firstTerm = Number("FirstTerm", -4, 3);
            game.secondTerm = Number("SecondTerm", -2, 3);
            game.resultTerm = Number("ResultTerm", 2, 3);
            game.firstCrayonsArray = Game10.Crayons("FirstCrayon", 1);
            game.secondCrayonsArray = Game10.Crayons("SecondCrayon", 0);
            game.resultCrayonsArray = Game10.Crayons("ResultCrayon", -2);
            game.checkButton = Obj("Check", null, 7, -4);
            // Keyboard(10) gives Key1 to Key10 and puts erase at x offset 10; Game10 uses 9.
            game.keyboard = Game10.Keyboard(10);
            game.simpleCalc = new SimpleCalcGenerator { operation = CalcOperation.ADDITION, termRange = new NumberRange(1, 5), resultRange = new NumberRange(1, 10) };
            game.lifeHUD = Lives();
            game.toAsk = 3;
            return Watch(game);
        }
    }
}
