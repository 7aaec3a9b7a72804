/*
 * Builds the balance scene: a Balance with three Rigidbody2D children (the beam and two pans),
 * hidden glass slots on each pan, a pile of seven glasses below and a check button. The game
 * reaches the same Balance through game.balance.
 */
using System;
using Games.Game12;
using Scripts.Interface;
using UnityEngine;
using static Player.Scene;

namespace Player
{
    /// <summary>BalanceGlassCountGame's scene: the balance with its pans' glasses, the pile of glasses, check.</summary>
    public static class Game12
    {
        public static Func<GameResult> Build()
        {
            BalanceGlassCountGame game = Add<BalanceGlassCountGame>("BalanceGlassCountGame");
            game.goodFXClip = Clip("good");
            game.badFXClip = Clip("bad");
            game.starsFX = Stars();
            game.checkButton = Obj("Check", null, 7, -4);
            Balance balance = Add<Balance>("Balance");
            balance.balanceRb = Add<Rigidbody2D>("Beam", balance.gameObject);
            balance.leftRb = Add<Rigidbody2D>("LeftPan", balance.gameObject, -3);
            // The pans sit 3 units to either side of the beam.
            balance.rightRb = Add<Rigidbody2D>("RightPan", balance.gameObject, 3);
            // The left pan gets six hidden slots and the right pan seven, 0.4 apart. Program's
            // show prints each Rigidbody2D's rotation, so the beam's tilt can be read there.
            balance.leftGlasses = Row(6, i => Obj("LeftGlass" + (i + 1), balance.leftRb.gameObject, i * 0.4f, active: false));
            balance.rightGlasses = Row(7, i => Obj("RightGlass" + (i + 1), balance.rightRb.gameObject, i * 0.4f, active: false));
            game.balance = balance;
            GameObject pile = Obj("Pile", null, 0, -4);
            // Seven pile glasses, Glass1 to Glass7, placed 0.6 apart from x = 0 under the pile.
            game.glasses = Row(7, i => Obj("Glass" + (i + 1), pile, i * 0.6f));
            game.lifeHUD = Lives();
            game.toAsk = 3;
            return Watch(game);
        }
    }
}
