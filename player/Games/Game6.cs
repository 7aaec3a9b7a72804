using System;
using EduUtils.Visual;
using Games.Game6;
using Scripts.Interface;
using UnityEngine;
using static Player.Scene;

namespace Player
{
    /// <summary>LogicShapeGame's scene: a row of six shapes, the question mark, three answer shapes, the robot.</summary>
    public static class Game6
    {
        public static Func<GameResult> Build()
        {
            LogicShapeGame game = Add<LogicShapeGame>("LogicShapeGame");
            game.goodFXClip = Clip("good");
            game.badFXClip = Clip("bad");
            game.starsFX = Stars();
            GameObject row = Obj("Row", null, -5, 2);
            game.logicShapes = Row(6, i => Shape("Shape" + (i + 1), row, i * 2));
            game.robo = Seq("Robo", null, -7, -2, "Neutral", "Happy", "Sad");
            game.qMark = Obj("QuestionMark", active: false);
            GameObject answers = Obj("Answers", null, -2, -3);
            game.answerShapes = Row(3, i => Shape("Answer" + (i + 1), answers, i * 2));
            game.lifeHUD = Lives();
            game.toAsk = 4;
            return Watch(game);
        }

        // a shape is a sequence of types, each type a sequence of its kinds
        private static ObjectSequence Shape(string name, GameObject parent, float x)
        {
            ObjectSequence shape = Seq(name, parent, x, 0, "Circle", "Square", "Triangle");
            foreach (GameObject type in shape.children) SeqOn<ObjectSequence>(type, "Red", "Blue", "Green");
            return shape;
        }
    }
}
