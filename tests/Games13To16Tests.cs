/*
 * Plays four games to the end through the Play helper and asserts on the GameResult each one
 * reports. Each round reads the question from the scene's objects, such as sequence indexes, child
 * names or spoken words, and clicks the matching answer. Each round then waits a few seconds so
 * the next question can come.
 */
using System.Linq;
using EduUtils.GameUtil;
using EduUtils.Visual;
using Scripts.Interface;
using UnityEngine;
using Xunit;
using static Tests.Play;

namespace Tests
{
    public class Games13To16Tests
    {
        [Fact]
        public void FruitCalcGameIsWonByPickingTheResult()
        {
            var play = new Play("FruitCalcGame");
            // With a half-second blink, 0.3 s falls in the shown half and 0.8 s in the hidden
            // half, so the pair (1, 0) shows that the cursor blinks.
            play.Wait(0.3f);
            float alpha = Find<SpriteRenderer>("Cursor").color.a;
            play.Wait(0.5f);
            Assert.Equal((1f, 0f), (alpha, Find<SpriteRenderer>("Cursor").color.a));
            GameResult result = play.Until(5, () =>
            {
                // A term's child index is its digit value; the cast turns the uint index into an
                // int.
                int first = (int)Find<ObjectSequence>("FirstTerm").CurrentChildIndex, second = (int)Find<ObjectSequence>("SecondTerm").CurrentChildIndex;
                int answer = Shown("Plus") ? first + second : first - second;
                // Single throws unless exactly one answer button shows the result, so a repeated
                // or missing answer fails the test too.
                string button = new[] { "Answer1", "Answer2", "Answer3" }.Single(b => Find<ObjectSequence>(b).CurrentChildIndex == answer);
                play.Click(button).Wait(3);
            });
            Assert.Equal((GameOutcome.Win, 3, 0), (result.outcome, result.goodAnswers, result.badAnswers));
        }

        [Fact]
        public void MouseIcecreamGameIsWonByStackingTheScoopsTheFoodWants()
        {
            var play = new Play("MouseIcecreamGame");
            // Checking an empty cone must not cost a life.
            play.Click("Check");
            Assert.Equal(3, Lives());
            GameResult result = play.Until(5, () =>
            {
                // The food's current child name starts with its scoop count before the first
                // underscore; a name beginning "2_" gives 2.
                int scoops = int.Parse(Find<ObjectSequence>("Food(Clone)").CurrentChild.name.Split('_')[0]);
                play.Click("Cone", "Cone");
                play.Click("Scoop2");
                for (int i = 1; i < scoops; i++) play.Click("Cone");
                play.Click("Check").Wait(3);
            });
            // Three lives at the end means no answer in the rounds was taken as wrong.
            Assert.Equal((GameOutcome.Win, 3), (result.outcome, Lives()));
        }

        [Fact]
        public void LetterPaperGameIsWonByFindingEachSpokenLetter()
        {
            var play = new Play("LetterPaperGame");
            GameResult result = play.Until(6, () =>
            {
                string letter = play.Heard();
                // Relisten, clicked after the first clip has played, must repeat the same letter.
                play.Wait(1.2f).Click("Relisten");
                Assert.Equal(letter, play.Heard());
                // Paper letters are matched case-blind, since the spoken letter is compared with
                // the lowercased child name.
                play.Click(Enumerable.Range(1, 5).Select(i => "Paper" + i).Single(p => Find<ObjectSequence>(p + "/Letter").CurrentChild.name.ToLower() == letter));
            });
            Assert.Equal((GameOutcome.Win, 5), (result.outcome, result.goodAnswers));
            Assert.Equal("FoundPaper1", Find<SpriteRenderer>("Paper1").sprite.name);
        }

        [Fact]
        public void BeeGoferNeighborNumberGameIsWonByFindingBothNeighbours()
        {
            var play = new Play("BeeGoferNeighborNumberGame");
            GameResult result = play.Until(5, () =>
            {
                // The big gofer's number index is the value whose neighbours must be found.
                int number = (int)Find<ObjectSequence>("BigGofer/Number").CurrentChildIndex;
                // A neighbour's number differs from the big gofer's by exactly one, so two gofers
                // match.
                string[] neighbours = Enumerable.Range(1, 5).Select(i => "Gofer" + i)
                    .Where(g => System.Math.Abs(Find<ObjectSequence>(g + "/Number").CurrentChildIndex - number) == 1).ToArray();
                play.Click(neighbours).Wait(0.6f);
                // After 0.6 s the two clicked gofers stand at x = -2 and x = 2, the two neighbour
                // places beside the big gofer.
                Assert.Equal(new[] { -2f, 2f }, neighbours.Select(g => GameObject.Find(g).transform.position.x).OrderBy(x => x));
                play.Wait(3);
            });
            // Six good answers is two neighbours for each of the scene's three questions.
            Assert.Equal((GameOutcome.Win, 6), (result.outcome, result.goodAnswers));
        }
    }
}
