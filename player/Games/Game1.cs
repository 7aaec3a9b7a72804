/*
 * Builds the DinoMarkGame scene by adding the game and setting its sounds, stars, ten mark places,
 * dino, mark prefab, six count buttons, lives and three questions, then returns Watch's function,
 * which Program polls for the result.
 */
using System;
using EduUtils.Visual;
using Games.Game1;
using Scripts.Interface;
using UnityEngine;
using static Player.Scene;

namespace Player
{
    /// <summary>DinoMarkGame's scene: a dino, where its marks may lie, the count buttons 6 to 11.</summary>
    public static class Game1
    {
        public static Func<GameResult> Build()
        {
            DinoMarkGame game = Add<DinoMarkGame>("DinoMarkGame");
            game.goodFXClip = Clip("good");
            game.badFXClip = Clip("bad");
            game.starsFX = Stars();
            GameObject marks = Obj("Marks");
            // The places form two rows of five at x -4 to 4: for i = 7, x = -4 + (7 % 5) * 2 = 0
            // and y = -1.
            game.markPositions = Row(10, i => Obj("Place" + i, marks, -4 + i % 5 * 2, i < 5 ? 1 : -1).transform);
            game.dino = Seq("Dino", null, -7, 2, "GreenDino", "RedDino", "BlueDino");
            game.markPrefab = Prefab(Seq("Mark", null, 0, 0, "GreenMark", "RedMark", "BlueMark"));
            game.buttons = Row(6, i => Obj("Button" + (i + 6), null, -5 + i * 2, -4));
            game.lifeHUD = Lives();
            game.toAsk = 3;
            return Watch(game);
        }
    }
}
