/*
 * Builds the memory game: six cards, each a ClickableShape with a set of four shapes, every shape
 * having a picture version and a word version, and a cover sprite in front. The game has two
 * rounds, turn and match sounds, and clips in the shapes' order.
 */
using System;
using EduUtils.Visual;
using Games.Game3;
using Scripts.Interface;
using UnityEngine;
using static Player.Scene;

namespace Player
{
    /// <summary>MemoryShapeGame's scene: six cards, each a set of shapes in two kinds (picture_1sun, word_2sun) under a cover.</summary>
    public static class Game3
    {
        private static readonly string[] shapes = { "sun", "moon", "star", "heart" };

        public static Func<GameResult> Build()
        {
            MemoryShapeGame game = Add<MemoryShapeGame>("MemoryShapeGame");
            game.starsFX = Stars();
            game.turnClip = Clip("turn");
            game.matchClip = Clip("match");
            game.allWords = Clips(shapes);
            // Cards sit at x = -5, 0 and 5 in two rows: y = 1.5 for Card1 to Card3 and -1.5 for
            // the rest.
            game.shapes = Row(6, i => Card("Card" + (i + 1), -5 + i % 3 * 5, i < 3 ? 1.5f : -1.5f));
            game.rounds = 2;
            return Watch(game);
        }

        private static ClickableShape Card(string name, float x, float y)
        {
            ClickableShape card = Add<ClickableShape>(name, null, x, y);
            card.shapeSet = Seq("Shapes", card.gameObject, 0, 0, shapes);
            // The child names come from each shape object's name, so sun's versions are
            // picture_1sun and word_2sun.
            foreach (GameObject shape in card.shapeSet.children) SeqOn<ObjectSequence>(shape, "picture_1" + shape.name, "word_2" + shape.name);
            card.shapeFront = Add<SpriteRenderer>("Cover", card.gameObject);
            return card;
        }
    }
}
