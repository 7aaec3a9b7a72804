/*
 * Plays four games to a win through the Play helper, reading each answer from shape sequences,
 * spoken clips or number displays. One test first sends an empty check and asserts that no life
 * was lost.
 */
using System;
using System.Linq;
using EduUtils.GameUtil;
using EduUtils.Visual;
using Scripts.Interface;
using UnityEngine;
using Xunit;
using static Tests.Play;

namespace Tests
{
    public class Games6To9Tests
    {
        /// <summary>
        /// A shape is read as its type index paired with the kind index of that type's own
        /// sequence.
        /// </summary>
        private static (uint type, uint kind) Look(ObjectSequence shape) => (shape.CurrentChildIndex, shape.GetCurrentSavedComponent<ObjectSequence>().CurrentChildIndex);

        [Fact]
        public void LogicShapeGameIsWonByFillingTheGapInTheChain()
        {
            var play = new Play("LogicShapeGame");
            // Counts the rounds, since the gap's source shape moves after the second.
            int row = 0;
            GameResult result = play.Until(6, () =>
            {
                Transform shapes = GameObject.Find("Row").transform;
                // The gap is the single inactive shape of the row.
                int hidden = Enumerable.Range(0, 6).Single(i => !shapes.GetChild(i).gameObject.activeSelf);
                // In the first two rounds the gap repeats the shape two places before it, and
                // later the shape three before. In round three, a gap at 5 copies shape 2.
                var wanted = Look(shapes.GetChild(hidden - (row++ < 2 ? 2 : 3)).GetComponent<ObjectSequence>());
                // Single needs exactly one answer with the same type and kind.
                play.Click(new[] { "Answer1", "Answer2", "Answer3" }.Single(a => Look(Find<ObjectSequence>(a)) == wanted)).Wait(3);
            });
            // Four good answers matches the four questions the scene sets.
            Assert.Equal((GameOutcome.Win, 4, 0), (result.outcome, result.goodAnswers, result.badAnswers));
        }

        [Fact]
        public void BubuImageLetterGameIsWonByTheImagesFirstLetters()
        {
            var play = new Play("BubuImageLetterGame", 8);
            GameResult result = play.Until(5, () =>
            {
                string image = Find<ObjectSequence>("Image(Clone)").CurrentChild.name;
                // The spoken clip names the shown image.
                Assert.Equal(image, play.Heard());
                // Images starting with "Ch" take that pair as their letter; all others take their
                // first letter.
                string letters = image.StartsWith("Ch") ? "Ch" : image.Substring(0, 1);
                play.Click(new[] { "Circle1", "Circle2", "Circle3" }.Single(c => Find<ObjectSequence>(c + "/Letter").CurrentChild.name == letters)).Wait(3);
            });
            Assert.Equal((GameOutcome.Win, 3), (result.outcome, result.goodAnswers));
        }

        [Fact]
        public void CrayonsCalcGameIsWonByTypingTheSumsAndIgnoresAnEmptyCheck()
        {
            var play = new Play("CrayonsCalcGame");
            // Typing, erasing and checking an empty entry must leave the three lives.
            play.Click("Key2", "Erase", "Check");
            Assert.Equal(3, Lives());
            GameResult result = play.Until(5, () =>
            {
                int sum = Find<ObjectSequenceNumberDisplay>("FirstTerm").currentNumber + Find<ObjectSequenceNumberDisplay>("SecondTerm").currentNumber;
                // The sum is typed as one key, so 4 + 5 clicks Key9.
                play.Click("Key" + sum, "Check").Wait(3);
            });
            Assert.Equal((GameOutcome.Win, 3), (result.outcome, Lives()));
        }

        [Fact]
        public void FindGoodBankGameIsWonByFindingTheBanksAsked()
        {
            string[] rows = { "front", "middle", "back" }, seats = { "left", "middle", "right" };
            var play = new Play("FindGoodBankGame");
            GameResult result = play.Until(6, () =>
            {
                // The spoken words give the row first and the seat third. "back ... left" clicks
                // Bank3_1.
                string[] words = play.Heard().Split(' ');
                play.Click($"Bank{Array.IndexOf(rows, words[0]) + 1}_{Array.IndexOf(seats, words[2]) + 1}");
                // A character clone appears once a bank is clicked.
                Assert.NotNull(GameObject.Find("Character(Clone)"));
                play.Wait(3.5f);
            });
            // Four good answers within the six rounds allowed.
            Assert.Equal((GameOutcome.Win, 4), (result.outcome, result.goodAnswers));
        }
    }
}
