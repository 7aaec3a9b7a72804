/*
 * Plays three games to a win through the Play helper. Each round reads the layout or numbers from
 * the scene to choose its clicks. Extra assertions check behaviour along the way: a mismatched
 * pair, a clicked-away wrong bottom, and which bulb blinks.
 */
using System.Linq;
using EduUtils.Visual;
using Games.Game3;
using Games.Game5;
using Scripts.Interface;
using UnityEngine;
using Xunit;
using static Tests.Play;

namespace Tests
{
    public class Games3To5Tests
    {
        [Fact]
        public void MemoryShapeGameIsWonByOpeningThePairs()
        {
            var play = new Play("MemoryShapeGame");
            GameResult result = play.Until(3, () =>
            {
                // Sorting the cards by shape index puts each pair together: cards 0-1, 2-3 and
                // 4-5.
                string[] cards = Enumerable.Range(1, 6).Select(i => "Card" + i).OrderBy(c => Find<ClickableShape>(c).shapeSet.CurrentChildIndex).ToArray();
                // Cards 1 and 2 belong to different pairs, so this opens a mismatch.
                play.Click(cards[1], cards[2]).Wait(1);
                Assert.All(cards, c => Assert.Equal(1, Find<ClickableShape>(c).shapeFront.color.a));
                // Each pair is opened in turn, 0.6 s apart.
                for (int pair = 0; pair < 3; pair++) play.Click(cards[2 * pair], cards[2 * pair + 1]).Wait(0.6f);
                // a click while the fade covers the next round is ignored
                play.Wait(1.2f).Click(cards[0]).Wait(0.3f);
                // Either the game has ended, or the click on card 0 left its front at alpha 1.
                Assert.True(play.Result() != null || Find<ClickableShape>(cards[0]).shapeFront.color.a == 1);
                play.Wait(2);
            });
            Assert.Equal(GameOutcome.Win, result.outcome);
        }

        [Fact]
        public void CastleMathGameIsWonByMakingTenAndClearsAWrongBottom()
        {
            var play = new Play("CastleMathGame");
            // Eight Ups and one Down build a wrong bottom before the Check.
            play.Click("Up", "Up", "Up", "Up", "Up", "Up", "Up", "Up", "Down").Click("Check");
            // After a wrong check, both the bottom number and the Check button are hidden.
            Assert.False(Shown("BottomNumber") || Shown("Check"));
            GameResult result = play.Until(4, () =>
            {
                Assert.False(Shown("Check"));
                // The top number is its child index plus one. For index 3, top is 4, and Up is
                // clicked 10 - 4 = 6 times.
                int top = (int)Find<ObjectSequence>("TopNumber").CurrentChildIndex + 1;
                for (int i = top; i < 10; i++) play.Click("Up");
                // A sum of ten shows ten active Symbol objects.
                Assert.Equal(10, Object.FindObjectsOfType<Transform>().Count(t => t.name.StartsWith("Symbol") && t.gameObject.activeSelf));
                play.Click("Check").Wait(3);
            });
            Assert.Equal(GameOutcome.Win, result.outcome);
        }

        [Fact]
        public void RoboNumberSortGameIsWonByLightingTheBlinkingBulbs()
        {
            var play = new Play("RoboNumberSortGame");
            GameResult result = play.Until(8, () =>
            {
                play.Wait(0.1f);
                RoboLightBulb[] row = Enumerable.Range(1, 5).Select(i => Find<RoboLightBulb>("Bulb" + i)).ToArray();
                int[] lit = Enumerable.Range(0, 5).Where(i => !row[i].isHidden).ToArray();
                // The step comes from the first two lit bulbs. Lit at 0 and 2 with numbers 3 and 7
                // gives (7 - 3) / 2 = 2.
                int step = ((int)row[lit[1]].Number.CurrentChildIndex - (int)row[lit[0]].Number.CurrentChildIndex) / (lit[1] - lit[0]);
                // The blinking bulb is hidden and its second child's alpha is below 1 at this
                // moment.
                int blinking = System.Array.FindIndex(row, b => b.isHidden && b.lightBulb.children[1].GetComponent<SpriteRenderer>().color.a < 1);
                // The wanted number continues the row from the first lit bulb. With a blinking
                // bulb at 3, that is 3 + 3 * 2 = 9.
                int wanted = (int)row[lit[0]].Number.CurrentChildIndex + (blinking - lit[0]) * step;
                // The first shown answer carrying the wanted number is clicked.
                play.Click(new[] { "Answer1", "Answer2", "Answer3" }.First(a => Shown(a) && Find<RoboLightBulb>(a).Number.CurrentChildIndex == wanted)).Wait(4);
            });
            Assert.Equal((GameOutcome.Win, 4, 0), (result.outcome, result.goodAnswers, result.badAnswers));
        }
    }
}
