/*
 * Builds the vowel-paper scene: five papers at x = -6 to 6, each with a SpriteRenderer showing
 * Paper and its own Letter sequence over the vowels, plus a found sprite per paper, the Game14
 * mouth and relisten.
 */
using System;
using Games.Game15;
using Scripts.Interface;
using UnityEngine;
using static Player.Scene;

namespace Player
{
    /// <summary>LetterPaperGame's scene: five papers, each with its letter, the mouse, relisten.</summary>
    public static class Game15
    {
        private static readonly string[] vowels = { "A", "E", "I", "O", "U" };

        public static Func<GameResult> Build()
        {
            LetterPaperGame game = Add<LetterPaperGame>("LetterPaperGame");
            game.badFXClip = Clip("bad");
            game.starsFX = Stars();
            game.LetterClips = Clips("a", "e", "i", "o", "u");
            game.papers = Row(5, i => Obj("Paper" + (i + 1), null, -6 + i * 3, 0));
            foreach (GameObject paper in game.papers) paper.AddComponent<SpriteRenderer>().sprite = new Sprite("Paper");
            // FoundPaper1 to FoundPaper5 match the papers by index. Show prints a renderer's
            // sprite name, so a swap from Paper can be seen there.
            game.paperSprites = Row(5, i => new Sprite("FoundPaper" + (i + 1)));
            // All five children are named Letter and differ only by their parent paper.
            game.letters = Row(5, i => Seq("Letter", game.papers[i], 0, 0.5f, vowels));
            game.mouseMouth = Game14.Mouth();
            game.relistenButton = Obj("Relisten", null, -7, -4);
            game.lifeHUD = Lives();
            game.toAsk = 5;
            return Watch(game);
        }
    }
}
