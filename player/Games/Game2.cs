/*
 * Builds the egg scene: eight nest places, the egg and open-egg prefabs, check and relisten
 * buttons, stars and a poof effect. The game is given three rounds with two to four good eggs, set
 * through rounds and goodEggsMin and goodEggsMax instead of toAsk. Each egg is a sequence of three
 * kinds, each kind a sequence of marks, reached through Number, Letter and Shape.
 */
using System;
using EduUtils.Visual;
using Games.Game2;
using Scripts.Interface;
using UnityEngine;
using static Player.Scene;

namespace Player
{
    /// <summary>DinoEggGame's scene: the egg prefab (number, letter or shape eggs, and a selection border), eight places.</summary>
    public static class Game2
    {
        public static Func<GameResult> Build()
        {
            DinoEggGame game = Add<DinoEggGame>("DinoEggGame");
            game.goodFXClip = Clip("good");
            game.badFXClip = Clip("bad");
            game.Clips = Clips("numbers", "letters", "shapes");
            game.starsFX = Stars();
            game.poofFX = Stars("Poof");
            GameObject places = Obj("Nest");
            // x = -6 + (i % 4) * 4 and y is 1 for the first four places; for example, i = 5 gives
            // (-2, -2). This makes two rows of four.
            game.eggsOPositions = Row(8, i => Obj("Place" + (i + 1), places, -6 + i % 4 * 4, i < 4 ? 1 : -2).transform);
            game.checkButton = Obj("Check", null, 7, -4);
            game.relistenButton = Obj("Relisten", null, -7, -4);
            game.openEggPrefab = Prefab(Seq("OpenEgg", null, 0, 0, "Shell"));
            game.eggPrefab = Prefab(Egg());
            game.rounds = 3;
            game.goodEggsMin = 2;
            game.goodEggsMax = 4;
            game.lifeHUD = Lives();
            return Watch(game);
        }

        // the egg's kinds each show one of their marks; the border is the egg's child, outside the sequence
        private static DinoEgg Egg()
        {
            DinoEgg egg = Seq<DinoEgg>("Egg", null, 0, 0, "NumberEgg", "LetterEgg", "ShapeEgg");
            // marks[i] belongs to egg.children[i], so these lists follow NumberEgg, LetterEgg,
            // ShapeEgg in that order.
            string[][] marks = { Numbers(1, 9), new[] { "A", "B", "C", "D", "E" }, new[] { "Circle", "Square", "Triangle", "Star" } };
            ObjectSequence[] kinds = Row(3, i => SeqOn<ObjectSequence>(egg.children[i], marks[i]));
            (egg.Number, egg.Letter, egg.Shape) = (kinds[0], kinds[1], kinds[2]);
            // Added after the kinds became sequences, so it is not one of the egg's sequence
            // children.
            egg.border = Obj("Border", egg.gameObject, active: false);
            return egg;
        }
    }
}
