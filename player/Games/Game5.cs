/*
 * Builds the number-sort scene: five RoboLightBulbs in a row, three answer bulbs and the robot's
 * face. Each bulb has a Lit/Dark light sequence and a number sequence. Only the answer bulbs get
 * an ObjectResetter.
 */
using System;
using EduUtils.GameUtil;
using Games.Game5;
using Scripts.Interface;
using UnityEngine;
using static Player.Scene;

namespace Player
{
    /// <summary>RoboNumberSortGame's scene: a row of five numbered bulbs, three answer bulbs, the robot.</summary>
    public static class Game5
    {
        public static Func<GameResult> Build()
        {
            RoboNumberSortGame game = Add<RoboNumberSortGame>("RoboNumberSortGame");
            game.goodFXClip = Clip("good");
            game.badFXClip = Clip("bad");
            game.starsFX = Stars();
            GameObject row = Obj("Row", null, -4, 2);
            // The bulbs sit at x = 0 to 8 in steps of 2 under the row at (-4, 2). The answers sit
            // at 0, 2 and 4 under (-2, -3).
            game.lightBulbs = Row(5, i => Bulb("Bulb" + (i + 1), row, i * 2));
            GameObject answers = Obj("Answers", null, -2, -3);
            game.answerLightBulbs = Row(3, i => Bulb("Answer" + (i + 1), answers, i * 2));
            foreach (RoboLightBulb answer in game.answerLightBulbs) answer.gameObject.AddComponent<ObjectResetter>();
            game.robo = Seq("Robo", null, -7, -2, "Neutral", "Happy", "Sad");
            game.lifeHUD = Lives();
            game.toAsk = 3;
            return Watch(game);
        }

        // a bulb lit or dark (the dark one's sprite blinks), and its number
        private static RoboLightBulb Bulb(string name, GameObject parent, float x)
        {
            RoboLightBulb bulb = Add<RoboLightBulb>(name, parent, x);
            bulb.lightBulb = Seq("Light", bulb.gameObject, 0, 0, "Lit", "Dark");
            // Index 1 is Dark because of the name order above; reordering those names would put
            // the renderer on a different state.
            bulb.lightBulb.children[1].AddComponent<SpriteRenderer>();
            bulb.Number = Seq("Number", bulb.gameObject, 0, 0.5f, Numbers(0, 10));
            return bulb;
        }
    }
}
