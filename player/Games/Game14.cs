/*
 * Builds the ice-cream scene: the mouse's face, a food prefab, a globe of scoop stacks above a
 * cone, and relisten and check buttons. The globe is a sequence whose child index equals the
 * number of scoops it holds. The clips follow the order of the foods.
 */
using System;
using EduUtils.Visual;
using Games.Game14;
using Scripts.Interface;
using UnityEngine;
using static Player.Scene;

namespace Player
{
    /// <summary>MouseIcecreamGame's scene: the mouse, the foods (named scoops_food), the cone and its scoops.</summary>
    public static class Game14
    {
        private static readonly string[] foods = { "1_apple", "2_cherry", "3_banana", "4_grape" };

        public static Func<GameResult> Build()
        {
            MouseIcecreamGame game = Add<MouseIcecreamGame>("MouseIcecreamGame");
            game.goodFXClip = Clip("good");
            game.badFXClip = Clip("bad");
            game.starsFX = Stars();
            game.Clips = Clips("apple", "cherry", "banana", "grape");
            game.mouseMouth = Mouth();
            game.objectsPrefab = Prefab(Seq("Food", null, 4, 2, foods));
            // the globe shows 0 to 4 scoops, each scoop a sequence of flavours that can be clicked off
            game.globe = Seq("Globe", null, -2, 0, Row(5, i => "Scoops" + i));
            for (int level = 1; level < 5; level++)
            {
                // Level n gets n scoops; for example, Scoops3 holds Scoop1 to Scoop3 at y 0, 0.8
                // and 1.6.
                for (int s = 0; s < level; s++)
                {
                    ObjectSequence scoop = Seq("Scoop" + (s + 1), game.globe.children[level], 0, s * 0.8f, "Vanilla", "Chocolate", "Strawberry", "Mint", "Lemon");
                    scoop.gameObject.AddComponent<PolygonCollider2D>();
                }
            }
            game.cornet = Obj("Cone", null, -2, -1.5f);
            game.relistenButton = Obj("Relisten", null, -7, -4);
            game.checkButton = Obj("Check", null, 7, -4);
            game.lifeHUD = Lives();
            game.toAsk = 3;
            return Watch(game);
        }

        /// <summary>
        /// Public because Game15 uses the same three-face mouth.
        /// </summary>
        public static ObjectSequence Mouth() => Seq("Mouth", null, -6, 2, "Neutral", "Happy", "Sad");
    }
}
