/*
 * Plays three games through the Play helper, deriving each answer from the spoken clip or the
 * scene's objects. The egg test first sends a wrong check and asserts that it cost a life and
 * cleared the selection. It then plays the remaining rounds and asserts the outcome.
 */
using System;
using System.Linq;
using EduUtils.GameUtil;
using EduUtils.Visual;
using Games.Game2;
using Games.Game18;
using Scripts.Interface;
using UnityEngine;
using Xunit;
using static Tests.Play;

namespace Tests
{
    public class Games2And17And18Tests
    {
        [Fact]
        public void DinoEggGameIsWonBySelectingAllTheEggsOfTheKindAsked()
        {
            var play = new Play("DinoEggGame");
            // The spoken word's index in this array is compared with each egg's child index to
            // find the kind asked.
            int kind = Array.IndexOf(new[] { "numbers", "letters", "shapes" }, play.Heard());
            int wrong = Array.FindIndex(UnityEngine.Object.FindObjectsOfType<DinoEgg>(), egg => egg.CurrentChildIndex != kind);
            // The eggs' names are numbered in the order FindObjectsOfType lists them, so index
            // wrong becomes the name suffix wrong + 1.
            play.Click($"Egg(Clone) {wrong + 1}", "Check");
            Assert.Equal(2, Lives());
            // A wrong check takes one life and leaves no egg selected.
            Assert.DoesNotContain(UnityEngine.Object.FindObjectsOfType<DinoEgg>(), egg => egg.selected);
            GameResult result = play.Until(4, () =>
            {
                kind = Array.IndexOf(new[] { "numbers", "letters", "shapes" }, play.Heard());
                DinoEgg[] eggs = UnityEngine.Object.FindObjectsOfType<DinoEgg>();
                for (int i = 0; i < eggs.Length; i++)
                {
                    // Only eggs of the asked kind are clicked, so the check needs every one of
                    // them and none of the others.
                    if (eggs[i].CurrentChildIndex == kind) play.Click($"Egg(Clone) {i + 1}");
                }
                play.Click("Check").Wait(5);
            });
            // Two lives at the end means only the deliberate wrong check cost one.
            Assert.Equal((GameOutcome.Win, 2), (result.outcome, Lives()));
        }

        [Fact]
        public void FlowerBeeShapeGameIsWonByFindingTheFlowerOfEachShape()
        {
            var play = new Play("FlowerBeeShapeGame");
            GameResult result = play.Until(6, () =>
            {
                // The asked flower is the one whose Shape child names the spoken shape.
                string flower = Enumerable.Range(1, 5).Select(i => "Flower" + i).Single(f => Find<ObjectSequence>(f + "/Shape").CurrentChild.name == play.Heard());
                play.Click($"{flower}/Petals/{Find<ObjectSequence>(flower + "/Petals").CurrentChild.name}").Wait(3);
                // Three seconds after the right click the flower is at half alpha, compared to two
                // decimals.
                Assert.Equal(0.5f, Find<SpriteRenderer>(flower).color.a, 2);
            });
            Assert.Equal((GameOutcome.Win, 5), (result.outcome, result.goodAnswers));
        }

        [Fact]
        public void SeasonsGameIsWonByFollowingTheSpokenSteps()
        {
            var play = new Play("SeasonsGame");
            Find<SeasonsGame>("SeasonsGame").toAsk = 4; // one more than the scene's levels: the first comes again
            GameResult result = play.Until(4, () =>
            {
                // The single arrow clone sits in the start cell. Its parent's name "CellR_C" holds
                // the row at index 4 and the column at index 6, so "Cell2_0" gives row 2, column
                // 0.
                string start = UnityEngine.Object.FindObjectsOfType<Transform>().Single(t => t.name == "Arrow(Clone)").parent.name;
                int row = start[4] - '0', column = start[6] - '0';
                // The path ends when column 4 is reached.
                while (column < 4)
                {
                    // Spoken steps follow ArrowType's order: up takes one from the row, down adds
                    // one, right adds one to the column and left takes one. From row 2, column 0,
                    // "right" clicks Cell2_1.
                    int step = Array.IndexOf(new[] { "up", "right", "down", "left" }, play.Heard());
                    (row, column) = (row + (step == 0 ? -1 : step == 2 ? 1 : 0), column + (step == 1 ? 1 : step == 3 ? -1 : 0));
                    play.Click($"Cell{row}_{column}");
                }
                play.Wait(7);
            });
            // No bad answer may be counted, since every click follows a spoken step.
            Assert.Equal((GameOutcome.Win, 0), (result.outcome, result.badAnswers));
        }
    }
}
