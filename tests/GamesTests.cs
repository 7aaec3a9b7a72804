/*
 * Plays five games through the Play helper, answering from counted clones, number displays, cloud
 * order or the balance's question type. Two tests send wrong answers instead and assert how many
 * lives or which outcome remain. The others assert the win and, where checked, the answer counts.
 */
using System.Linq;
using EduUtils.Visual;
using Games.Game12;
using Scripts.Interface;
using UnityEngine;
using Xunit;
using static Tests.Play;

namespace Tests
{
    public class GamesTests
    {
        [Fact]
        public void DinoMarkGameIsWonByCountingTheMarks()
        {
            var play = new Play("DinoMarkGame");
            // The right button is the one numbered with the count of mark clones.
            GameResult result = play.Until(5, () => play.Click("Button" + Count("Mark(Clone)")).Wait(2));
            Assert.Equal((GameOutcome.Win, 3, 0), (result.outcome, result.goodAnswers, result.badAnswers));
        }

        [Fact]
        public void DinoMarkGameTakesALifeOncePerWrongButtonThenIsLost()
        {
            var play = new Play("DinoMarkGame");
            // The buttons run from 6 to 11; the one matching the mark count is left out.
            string[] wrong = Enumerable.Range(6, 6).Where(n => n != Count("Mark(Clone)")).Select(n => "Button" + n).ToArray();
            // Clicking the same wrong button twice, then another, must not end the game yet.
            play.Click(wrong[0], wrong[0], wrong[1]);
            Assert.Null(play.Result());
            play.Click(wrong[2]);
            // The game is lost at the third different wrong button, with two bad answers reported.
            Assert.Equal((GameOutcome.Loose, 2), (play.Result().outcome, play.Result().badAnswers));
        }

        [Fact]
        public void ObjectSubstractionCalcGameIsWonByTypingTheResults()
        {
            var play = new Play("ObjectSubstractionCalcGame");
            int round = 0;
            GameResult result = play.Until(5, () =>
            {
                // From the second round on, an empty Check is sent first.
                if (round++ > 0)
                {
                    play.Click("Check");
                    // Round is already incremented here, so the second round expects 4 - 2 = 2
                    // lives and the third expects 1.
                    Assert.Equal(4 - round, Lives());
                }
                int first = Find<ObjectSequenceNumberDisplay>("FirstTerm").currentNumber, second = Find<ObjectSequenceNumberDisplay>("SecondTerm").currentNumber;
                // The second term is drawn as that many line clones.
                Assert.Equal(second, Count("Line(Clone)"));
                play.Click("Key9", "Erase");
                // Erasing the typed 9 hides the result term again.
                Assert.False(Shown("ResultTerm"));
                play.Click("Key" + (first - second), "Check").Wait(3);
            });
            Assert.Equal(GameOutcome.Win, result.outcome);
        }

        [Fact]
        public void BalloonWordGameIsWonBySwappingThePiecesInOrder()
        {
            var play = new Play("BalloonWordGame");
            // A Check before any swap hides the Check button.
            play.Click("Check");
            Assert.False(Shown("Check"));
            GameResult result = play.Until(5, () =>
            {
                for (int place = 0; place < 3; place++)
                {
                    // The clouds are re-sorted by x on each pass, since every swap moves them.
                    ObjectSequence[] byPlace = Object.FindObjectsOfType<ObjectSequence>().Where(s => s.name.StartsWith("Cloud")).OrderBy(s => s.transform.position.x).ToArray();
                    // The holder is the cloud whose piece index equals this place.
                    ObjectSequence holder = byPlace.First(c => c.GetCurrentSavedComponent<ObjectSequence>().CurrentChildIndex == place);
                    // Clicking two clouds swaps them; a cloud already in place is left alone.
                    if (holder != byPlace[place]) play.Click(byPlace[place].name, holder.name).Wait(0.5f);
                }
                play.Click("Check").Wait(3);
            });
            Assert.Equal(GameOutcome.Win, result.outcome);
        }

        [Fact]
        public void BalanceGlassCountGameIsWonByLoadingTheRightPanAsAsked()
        {
            var play = new Play("BalanceGlassCountGame");
            GameResult result = play.Until(5, () =>
            {
                Balance balance = Find<Balance>("Balance");
                int left = balance.leftGlasses.Count(g => g.activeSelf);
                // ANGLE_LEFT wants one glass fewer on the right, ANGLE_RIGHT one more, and
                // EQUILIBRIUM the same. With 4 on the left, ANGLE_LEFT gives 3.
                int right = balance.questionType == QuestionType.ANGLE_LEFT ? left - 1 : balance.questionType == QuestionType.ANGLE_RIGHT ? left + 1 : left;
                play.Click("Glass1", "RightGlass1");
                // Glass1 up to Glass<right> are clicked, one click per glass wanted.
                for (int i = 1; i <= right; i++) play.Click("Glass" + i);
                play.Click("Check").Wait(3.5f);
            });
            // Three good answers and no bad ones.
            Assert.Equal((GameOutcome.Win, 3, 0), (result.outcome, result.goodAnswers, result.badAnswers));
        }

        [Fact]
        public void BalanceGlassCountGameTakesALifeOncePerWrongCount()
        {
            var play = new Play("BalanceGlassCountGame");
            play.Click("Glass1", "Glass2", "Glass3", "Glass4", "Glass5", "Glass6", "Glass7");
            // Of three Checks only two take a life: the second repeats the same count, and
            // RightGlass7 changes it before the last. Three lives minus two leaves one.
            play.Click("Check", "Check", "RightGlass7", "Check");
            Assert.Equal(1, Lives());
        }
    }
}
