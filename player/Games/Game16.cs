using System;
using EduUtils.GameUtil;
using EduUtils.Visual;
using Games.Game16;
using Scripts.Interface;
using UnityEngine;
using static Player.Scene;

namespace Player
{
    /// <summary>BeeGoferNeighborNumberGame's scene: the big gofer and five others, each with its number.</summary>
    public static class Game16
    {
        public static Func<GameResult> Build()
        {
            BeeGoferNeighborNumberGame game = Add<BeeGoferNeighborNumberGame>("BeeGoferNeighborNumberGame");
            game.goodFXClip = Clip("good");
            game.badFXClip = Clip("bad");
            game.starsFX = Stars();
            // the neighbour one below goes to the second place, left of the big gofer
            game.neighborPositions = new[] { Obj("RightOfBig", null, 2, 2).transform, Obj("LeftOfBig", null, -2, 2).transform };
            game.gofers = Row(6, i => Gofer(i == 0 ? "BigGofer" : "Gofer" + i, i == 0 ? 0 : -6 + (i - 1) * 3, i == 0 ? 2 : -2));
            game.lifeHUD = Lives();
            game.toAsk = 3;
            return Watch(game);
        }

        // the sequence's states: plain, in its bubble, bubble popped; its number is a child outside the sequence
        private static ObjectSequence Gofer(string name, float x, float y)
        {
            ObjectSequence gofer = Seq(name, null, x, y, "Plain", "Bubble", "Popped");
            Seq("Number", gofer.gameObject, 0, 0.5f, Numbers(0, 10));
            gofer.gameObject.AddComponent<ObjectResetter>();
            return gofer;
        }
    }
}
