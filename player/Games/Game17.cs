/*
 * Builds the bee-and-flowers scene: the bee, relisten, and five flowers at x = -6 + 3i, each with
 * a SpriteRenderer, a petal-colour sequence and a shape sequence. The clips and every flower's
 * Shape sequence take the shapes in one order, so index i names the same shape in both.
 */
using System;
using Games.Game17;
using Scripts.Interface;
using UnityEngine;
using static Player.Scene;

namespace Player
{
    /// <summary>FlowerBeeShapeGame's scene: the bee and five flowers (as many as shapes), each with petals and a shape.</summary>
    public static class Game17
    {
        private static readonly string[] shapes = { "circle", "square", "triangle", "star", "heart" };

        public static Func<GameResult> Build()
        {
            FlowerBeeShapeGame game = Add<FlowerBeeShapeGame>("FlowerBeeShapeGame");
            game.goodFXClip = Clip("good");
            game.badFXClip = Clip("bad");
            game.Clips = Clips(shapes);
            game.Bee = Obj("Bee", null, -7, 3);
            game.Flowers = Row(5, i =>
            {
                GameObject flower = Obj("Flower" + (i + 1), null, -6 + i * 3, -2);
                flower.AddComponent<SpriteRenderer>();
                Seq("Petals", flower, 0, 0, "Red", "Yellow", "Pink");
                Seq("Shape", flower, 0, 0.5f, shapes);
                return flower;
            });
            game.relisteButton = Obj("Relisten", null, -7, -4);
            game.distance = 5;
            game.time = 1;
            game.lifeHUD = Lives();
            game.toAsk = 5;
            return Watch(game);
        }
    }
}
