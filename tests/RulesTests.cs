/*
 * Unit tests that drive the game library's parts directly rather than through typed commands: the
 * number randomizer, question and answer bookkeeping with the end of a game, screen fades, object
 * sequences and digit displays, sounds, calculation generation, lives and object resetting. Each
 * test builds its own objects in the simulated world, and anything timed is moved forward with
 * EngineHost.Step instead of real waiting.
 */
using System.Collections.Generic;
using System.Linq;
using EduUtils.GameUtil;
using EduUtils.Sound;
using EduUtils.Visual;
using EduUtils.Visual.FadeScreen;
using MathUtil;
using Scripts.Interface;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class RulesTests
    {
        /// <summary>
        /// xUnit makes a new instance for every test, so this runs before each one; the fixed seed
        /// 7 makes random draws repeat from run to run.
        /// </summary>
        public RulesTests()
        {
            EngineHost.Clear();
            UnityEngine.Random.InitState(7);
        }

        [Fact]
        public void RandomizerDrawsEachNumberOnceSkippingBlockedOnes()
        {
            // The range 2 to 8 holds seven numbers. Blocking 5 leaves six, so six draws must use
            // each of them exactly once, as the sorted list shows.
            var randomizer = new Randomizer(2, 8);
            randomizer.randomRule.addBlock(5);
            List<int> drawn = Enumerable.Range(0, 6).Select(_ => randomizer.getRandom(false)).ToList();
            Assert.Equal(new[] { 2, 3, 4, 6, 7, 8 }, drawn.OrderBy(n => n));
            // Each drawn number is recorded as a block, so the last draw is the last block.
            Assert.Equal(drawn.Last(), randomizer.randomRule.getLastBlock());
            Assert.False(randomizer.randomRule.hasNumbersLeft());
        }

        [Fact]
        public void UsedUpRandomizerStartsAgainWhenItResetsByItselfOrIsAskedTo()
        {
            // Per the test's name and the check below, the true flag makes this randomizer start
            // again once its three values are used up.
            var autoReset = new Randomizer(new object[3], true);
            var asked = new Randomizer(0, 2);
            var neither = new Randomizer(0, 2);
            foreach (Randomizer r in new[] { autoReset, asked, neither })
            {
                // Three draws use up each set, since the ranges 0 to 2 also hold three numbers.
                for (int i = 0; i < 3; i++) r.getRandom(false);
            }
            int again = autoReset.getRandom(false);
            Assert.InRange(again, 0, 2);
            Assert.True(autoReset.randomRule.hasNumbersLeft());
            // Calling getRandom with no argument starts a used-up randomizer again. With false,
            // neither still returns an in-range number but stays used up.
            asked.getRandom();
            Assert.True(asked.randomRule.hasNumbersLeft());
            Assert.InRange(neither.getRandom(false), 0, 2);
            Assert.False(neither.randomRule.hasNumbersLeft());
        }

        /// <summary>
        /// Adds nothing; it gives the generic script a concrete type that AddComponent can create.
        /// </summary>
        private class Game : MainGameScript<int> { }

        [Fact]
        public void BadAnswersAreUniquePerQuestionAndTheGameEndsOnce()
        {
            Game game = new GameObject("Game").AddComponent<Game>();
            // Question one: a bad answer of 4 makes 4 no longer unique, while 5 still is. The next
            // question clears that, so 4 is unique again.
            game.RegisterQuestion(false);
            game.RegisterAnswer(false, 4);
            Assert.False(game.IsUniqueBadAnswer(4));
            Assert.True(game.IsUniqueBadAnswer(5));
            game.RegisterQuestion(false);
            Assert.True(game.IsUniqueBadAnswer(4));
            game.RegisterAnswer(true, 6);
            // The first die call fixes the result as Win and the later Loose is ignored. The
            // totals are two questions, one good answer and one bad answer.
            game.die(1);
            game.die(GameOutcome.Loose);
            Assert.Equal(GameOutcome.Win, game.Result.outcome);
            Assert.Equal((2, 1, 1), (game.Result.questions, game.Result.goodAnswers, game.Result.badAnswers));
        }

        [Fact]
        public void FadeCoversRaisesItsStatesInOrderThenUncovers()
        {
            // The expected times fit a 0.7 s fade in, a 0.5 s hold and a 0.7 s fade out: 0.7, then
            // 0.7 + 0.25 = 0.95, 1.2, and 1.2 + 0.7 = 1.9. The two steps total 2.0 s, which covers
            // all of it.
            FadeScreen screen = FadeScreen.CreateFadeScreen(FadeState.INVISIBLE, "foreground9");
            var states = new List<(FadeState, float)>();
            screen.FadeEvent += (target, state) => states.Add((state, Time.time));
            screen.FadeInOut(0.7f, 0.5f);
            EngineHost.Step(0.7f);
            Assert.Equal(1, screen.GetComponent<SpriteRenderer>().color.a, 2);
            EngineHost.Step(1.3f);
            Assert.Equal(new[] { FadeState.VISIBLE, FadeState.PARTIAL1, FadeState.OVEREND, FadeState.INVISIBLE }, states.Select(s => s.Item1));
            Assert.Equal(new[] { 0.7f, 0.95f, 1.2f, 1.9f }, states.Select(s => s.Item2), new Near());
            Assert.Equal(0, screen.GetComponent<SpriteRenderer>().color.a, 2);
        }

        /// <summary>
        /// Compares frame-stepped times within 0.03 s. The constant hash keeps hashing consistent
        /// with this loose equality, so every comparison falls through to Equals.
        /// </summary>
        private class Near : IEqualityComparer<float>
        {
            public bool Equals(float a, float b) => System.Math.Abs(a - b) < 0.03f;
            public int GetHashCode(float f) => 0;
        }

        [Fact]
        public void ObjectSequenceShowsOnlyItsCurrentChild()
        {
            ObjectSequence seq = new GameObject("Seq").AddComponent<ObjectSequence>();
            seq.children = new[] { new GameObject("a"), new GameObject("b"), new GameObject("c") };
            seq.children[2].AddComponent<LifeHUD>();
            // Index 2 leaves only "c" active. Only "c" carries a LifeHUD, so lookup at index 0
            // finds none.
            seq.setCurrentChildIndex(2);
            Assert.Equal(new[] { false, false, true }, seq.children.Select(c => c.activeSelf));
            Assert.NotNull(seq.GetCurrentSavedComponent<LifeHUD>());
            Assert.Null(seq.GetSavedComponentAt<LifeHUD>(0));
        }

        [Fact]
        public void NumberDisplayShowsEachDigitAndHidesALeadingZero()
        {
            // Two digits, each with children named 0 to 9. For 10, the tens digit shows child 1
            // and the ones digit child 0. For 7, the tens digit is hidden as a leading zero.
            ObjectSequenceNumberDisplay display = new GameObject("Number").AddComponent<ObjectSequenceNumberDisplay>();
            display.digits = Enumerable.Range(0, 2).Select(d =>
            {
                ObjectSequence digit = new GameObject("Digit" + d).AddComponent<ObjectSequence>();
                digit.children = Enumerable.Range(0, 10).Select(n => new GameObject(n.ToString())).ToArray();
                return digit;
            }).ToArray();
            display.currentNumber = 10;
            Assert.Equal((true, 1u, 0u), (display.digits[0].gameObject.activeSelf, display.digits[0].CurrentChildIndex, display.digits[1].CurrentChildIndex));
            display.currentNumber = 7;
            Assert.Equal((false, 7u), (display.digits[0].gameObject.activeSelf, display.digits[1].CurrentChildIndex));
        }

        [Fact]
        public void SoundsPlayForTheirLengthAndAResetGivesANewManager()
        {
            // Reset first so earlier tests leave no manager behind.
            SoundManager.reset();
            SoundManager manager = SoundManager.getInstance();
            List<SoundClip> words = manager.addSounds(new[] { new AudioClip("sun", 1), new AudioClip("moon", 1) }, "VOICE");
            manager.Play(manager.getLayerByName("VOICE").getSoundByName("moon"));
            Assert.Equal(new AudibleSound[] { words[1] }, manager.getAudibleSoundsByLayer("VOICE"));
            // Both clips last 1 s, so after 1.1 s "moon" has stopped.
            EngineHost.Step(1.1f);
            Assert.False(manager.IsPlaying(words[1]));
            SoundManager.reset();
            Assert.NotSame(manager, SoundManager.getInstance());
            Assert.Null(SoundManager.getInstance().getLayerByName("VOICE").getSoundByName("sun"));
        }

        [Fact]
        public void CalcsKeepToTheirSettingsAndCloseNumbersToTheirRange()
        {
            // Subtraction with terms 1 to 5 and results 1 to 3 allows nine calcs (4 with result 1,
            // 3 with result 2, 2 with result 3), so seven different ones can be drawn.
            var generator = new SimpleCalcGenerator { operation = CalcOperation.SUBSTRACTION, termRange = new NumberRange(1, 5), resultRange = new NumberRange(1, 3) };
            generator.Configure();
            var calcs = Enumerable.Range(0, 7).Select(_ => generator.GenerateCalc(true)).ToList();
            Assert.All(calcs, c => Assert.True(c.FirstTerm <= 5 && c.SecondTerm >= 1 && c.getResult() >= 1 && c.getResult() <= 3));
            Assert.Equal(7, calcs.Select(c => c.ToString()).Distinct().Count());
            // The results sit at both edges and the middle of 1 to 9. For 1, the only numbers
            // within 2 are 2 and 3, so both must come back.
            foreach (int result in new[] { 1, 5, 9 })
            {
                List<int> close = SimpleCalcGenerator.GenerateCloseNumbers(result, new NumberRange(1, 9), 2);
                Assert.Equal(2, close.Distinct().Count());
                Assert.All(close, n => Assert.True(n != result && n >= 1 && n <= 9 && System.Math.Abs(n - result) <= 2));
            }
        }

        [Fact]
        public void LifeHudTakesOneLifeAtATime()
        {
            // The first call hides the last life and returns 1 left. Once none are left, further
            // calls stay at 0.
            LifeHUD hud = new GameObject("Lives").AddComponent<LifeHUD>();
            hud.lifes = new[] { new GameObject("1"), new GameObject("2") };
            Assert.Equal(1, hud.decreaseLifes());
            Assert.False(hud.lifes[1].activeSelf);
            Assert.Equal(0, hud.decreaseLifes());
            Assert.Equal(0, hud.decreaseLifes());
        }

        [Fact]
        public void ObjectResetterPutsItsObjectBack()
        {
            var go = new GameObject("Answer");
            go.transform.position = new Vector3(1, 2);
            // The resetter records the position (1, 2) when it is added. DoReset restores it and
            // the default scale of 1 after the object moves and shrinks to zero.
            ObjectResetter resetter = go.AddComponent<ObjectResetter>();
            go.transform.position = new Vector3(5, -7);
            go.transform.localScale = Vector3.zero;
            resetter.DoReset();
            Assert.Equal((1f, 2f, 1f), (go.transform.position.x, go.transform.position.y, go.transform.localScale.x));
        }
    }
}
