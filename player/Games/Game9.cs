/*
 * Builds the bank scene: nine banks in three rows of three, one voice clip per bank, the character
 * prefab and relisten. Bank names and clip names come from the same index, so bank i and clip i
 * describe one seat.
 */
using System;
using System.Linq;
using Games.Game9;
using Scripts.Interface;
using static Player.Scene;

namespace Player
{
    /// <summary>FindGoodBankGame's scene: nine banks, Bank{row}_{seat} (row 1 in front), a voice for each, the characters.</summary>
    public static class Game9
    {
        private static readonly string[] rows = { "front", "middle", "back" }, seats = { "left", "middle", "right" };

        public static Func<GameResult> Build()
        {
            FindGoodBankGame game = Add<FindGoodBankGame>("FindGoodBankGame");
            game.goodFXClip = Clip("good");
            game.badFXClip = Clip("bad");
            game.starsFX = Stars();
            game.charactersPrefab = Prefab(Seq("Character", null, 0, 0, "Bear", "Cat", "Dog"));
            // i / 3 gives the row and i % 3 the seat. For example, i = 5 gives Bank2_3 at (4, -1),
            // paired with the clip "middle row, right bank".
            game.banks = Row(9, i => Obj($"Bank{i / 3 + 1}_{i % 3 + 1}", null, -4 + i % 3 * 4, -3 + i / 3 * 2));
            game.clips = Clips(Row(9, i => $"{rows[i / 3]} row, {seats[i % 3]} bank"));
            game.relistenButton = Obj("Relisten", null, -7, -4);
            game.lifeHUD = Lives();
            game.toAsk = 2;
            return Watch(game);
        }
    }
}
