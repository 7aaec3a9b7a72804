/*
 * Builds the castle scene: a character, top and bottom places, crown and shield prefabs, top and
 * bottom symbol and number sequences, up and down buttons and a hidden check button. The top row
 * sits at y = 2 and the bottom row at y = -1, each with its own place, symbol and number. All
 * symbol sequences use the same four symbols, so index i is the same symbol in each.
 */
using System;
using EduUtils.Visual;
using Games.Game4;
using Scripts.Interface;
using UnityEngine;
using static Player.Scene;

namespace Player
{
    /// <summary>CastleMathGame's scene: a king, a queen (crown) or a knight (shield), the top and bottom numbers, up and down.</summary>
    public static class Game4
    {
        private static readonly string[] symbols = { "Gem", "Pearl", "Sword", "Star" };

        public static Func<GameResult> Build()
        {
            CastleMathGame game = Add<CastleMathGame>("CastleMathGame");
            game.goodFXClip = Clip("good");
            game.badFXClip = Clip("bad");
            game.starsFX = Stars();
            game.elementPosition1 = Obj("TopPlace", null, 0, 2).transform;
            game.elementPosition2 = Obj("BottomPlace", null, 0, -1).transform;
            game.crown = Prefab(Element("Crown"));
            game.shield = Prefab(Element("Shield"));
            game.simbols = new[] { Seq("TopSymbol", null, -4, 2, symbols), Seq("BottomSymbol", null, -4, -1, symbols) };
            game.character = Seq("Character", null, -7, 0, "King", "Queen", "Knight");
            game.topNumber = Seq("TopNumber", null, 4, 2, Numbers(1, 9));
            game.bottomNumber = Seq("BottomNumber", null, 4, -1, Numbers(1, 9));
            // Check starts inactive, so clicking it finds nothing until the game activates it.
            game.checkButton = Obj("Check", null, 7, -4, active: false);
            game.buttons = new[] { Obj("Up", null, 6, -0.5f), Obj("Down", null, 6, -1.5f) };
            game.lifeHUD = Lives();
            game.toAsk = 3;
            return Watch(game);
        }

        // a crown or a shield holds nine places for symbols
        private static GameObject Element(string name)
        {
            GameObject element = Obj(name);
            // Symbol1 to Symbol9 run from x = -2 to 2, 0.5 apart. The returned array is not kept;
            // the symbols stay as children of the element.
            Row(9, i => Seq("Symbol" + (i + 1), element, -2 + i * 0.5f, 0, symbols));
            return element;
        }
    }
}
