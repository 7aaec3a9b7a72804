/*
 * Runs a number-sequence round. lightBulbs show a run of consecutive numbers with one or two
 * blanks, and answerLightBulbs offer numbers to fill them. ShowLevel builds the run, hides the
 * blanks, fills the answers with the missing numbers plus distractors from the visible run, and
 * starts the first blank blinking. A right answer flies to the blinking blank; DoGoodAnim then
 * reveals it and either moves the blink on or plays stars, after which the game is won or fades to
 * the next level. A wrong answer that IsUniqueBadAnswer accepts costs a life and sets robot pose 2
 * for a second, or loses the game when no lives remain.
 */
using DG.Tweening;
using EduUtils.Common;
using EduUtils.Events;
using EduUtils.Visual;
using EduUtils.Visual.FadeScreen;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using EduUtils.Sound;
using UnityEngine;
using UnityEngine.SceneManagement;
using Random = UnityEngine.Random;

namespace Games.Game5
{
    public class RoboNumberSortGame : Scripts.Interface.MainGameScript<RoboLightBulb>
    {
        public AudioClip goodFXClip;
        public AudioClip badFXClip;
        public ParticleSystemCleaner starsFX;

        public RoboLightBulb[] lightBulbs;
        public RoboLightBulb[] answerLightBulbs;
        public ObjectSequence robo;
        public int toAsk;
        [ReadOnly]
        public int asked;

        public int[] numbers;

        public EduUtils.GameUtil.LifeHUD lifeHUD;

        /// <summary>
        /// Hidden bulbs in fill order; currentBlinkingBulb indexes the one waiting for an answer.
        /// </summary>
        private List<RoboLightBulb> inactiveBulbs;
        private FadeScreen FSCreen;
        private int currentBlinkingBulb;

        bool canClick = true;

        SoundManager sManager;
        SoundClip GoodFXSoundClip, BadFXSoundClip;

        public void Start()
        {
            SoundManager.reset();

            sManager = SoundManager.getInstance();
            GoodFXSoundClip = sManager.addSound(goodFXClip, "SFX");
            BadFXSoundClip = sManager.addSound(badFXClip, "SFX");

            FSCreen = FadeScreen.CreateFadeScreen(FadeState.INVISIBLE, "foreground9");
            FSCreen.FadeEvent += FSCreen_FadeEvent;


            foreach (RoboLightBulb light in answerLightBulbs)
            {
                light.gameObject.AddComponent<RoboLightBulbMouseEvent>().MouseEvent += OnAnswerLightBulbClick;
            }
            ShowLevel();
        }

        private void FSCreen_FadeEvent(FadeScreen target, FadeState state)
        {
            if (state == FadeState.INVISIBLE)
            {
                canClick = true;
            }
            else if (state == FadeState.PARTIAL1)
            {
                foreach (RoboLightBulb lightBulb in answerLightBulbs)
                {
                    // Answer bulbs that Move deactivated go through their ObjectResetter before
                    // ShowLevel reactivates them.
                    lightBulb.GetComponent<EduUtils.GameUtil.ObjectResetter>().DoReset();
                }
                ResetRobo();
                ShowLevel();
            }
        }

        private void OnAnswerLightBulbClick(RoboLightBulb target, MouseEventType type)
        {
            if (type == MouseEventType.MOUSE_RELEASE && canClick)
            {
                // Only the blinking blank is compared, so blanks must be filled in order; the
                // match is on number child indices.
                if (target.Number.CurrentChildIndex == inactiveBulbs[currentBlinkingBulb].Number.CurrentChildIndex)
                {
                    Debug.Log("GOOD!");
                    robo.setCurrentChildIndex(1);
                    GoodFXSoundClip.Play();

                    target.Move(inactiveBulbs[currentBlinkingBulb].transform);
                    // The index advances before the coroutine starts, which is why DoGoodAnim
                    // reads currentBlinkingBulb - 1.
                    currentBlinkingBulb++;

                    if (currentBlinkingBulb >= inactiveBulbs.Count)
                    {
                        canClick = false;
                    }
                    StartCoroutine(DoGoodAnim());
                    RegisterAnswer(true, target);
                    // Input stays off during DoGoodAnim, which turns it back on only if a blank
                    // remains.
                    canClick = false;
                }
                else
                {
                    if (IsUniqueBadAnswer(target))
                    {
                        if (lifeHUD.decreaseLifes() > 0)
                        {
                            BadFXSoundClip.Play();

                            Debug.Log("BAD!");
                            robo.setCurrentChildIndex(2);
                            // Cancelling first restarts the one-second timer, so repeated mistakes
                            // hold pose 2 for a full second after the last one.
                            CancelInvoke("ResetRobo");
                            Invoke("ResetRobo", 1);
                            RegisterAnswer(false, target);

                        }
                        else
                        {
                            canClick = false;
                            die((int)GameState.LOSE);
                        }
                    }
                }
            }        
        }
        private void ResetRobo()
        {
            robo.setCurrentChildIndex(0);
        }
        private IEnumerator DoGoodAnim()
        {
            yield return new WaitForSeconds(.5f);
            // The wait lets the 0.5 s Move arrive before the blank lights up with its number.
            inactiveBulbs[currentBlinkingBulb - 1].StopBlink();
            inactiveBulbs[currentBlinkingBulb - 1].Show();

            // In both branches, filling the last blank plays the stars, and their end continues
            // the game.
            if (inactiveBulbs.Count > 1)
            {
                if (currentBlinkingBulb >= inactiveBulbs.Count)
                {
                    Debug.Log("Match done!");
                    Instantiate(starsFX, Vector3.zero, transform.rotation).ParticleSystemDone += RoboNumberSortGame_ParticleSystemDone;
                }
                else
                {
                    RegisterQuestion(false);
                    inactiveBulbs[currentBlinkingBulb].Blink();
                    canClick = true;
                }
            }
            else
            {
                Debug.Log("Match done!");
                Instantiate(starsFX, Vector3.zero, transform.rotation).ParticleSystemDone += RoboNumberSortGame_ParticleSystemDone;
            }

        }               
        private void RoboNumberSortGame_ParticleSystemDone(ParticleSystemEvent target)
        {
            asked++;
            if (asked >= toAsk)
            {
                die((int)GameState.WIN);
                Debug.Log("END GAME!");
            }
            else
            {
                // Reset before the fade so that ShowLevel blinks the first blank of the new level.
                currentBlinkingBulb = 0;
                FSCreen.FadeInOut(0.7f, 0.5f);
            }
        }
        public void ShowLevel()
        {
            canClick = true;
            RegisterQuestion(false);
            numbers = GenerateNumbers();
            inactiveBulbs = new List<RoboLightBulb>();
            // One blank for the first two levels, two from then on.
            int bulbToBlink = asked < 2 ? 1 : 2;
            var lBulbRand = new EduUtils.GameUtil.Randomizer(lightBulbs, false);
            for (int i = 0; i < lightBulbs.Length; i++)
            {
                lightBulbs[i].gameObject.SetActive(true);
                lightBulbs[i].Show();
                lightBulbs[i].StopBlink();
                // Numbers are used directly as child indices of each bulb's Number sequence.
                lightBulbs[i].Number.CurrentChildIndex = (uint)numbers[i];
            }
            // Shuffling before the results are assigned puts the right answers on random answer
            // bulbs.
            ArrayUtils.randomize(ref answerLightBulbs);
            // Three answer slots, with blanks filling the first ones; a blank showing 4 gives [4,
            // -1, -1].
            List<int> results = new List<int>() { -1, -1, -1 };
            for (int i = 0; i < bulbToBlink; i++)
            {
                // Hide(false) keeps the blank on screen but without its number.
                lightBulbs[lBulbRand.getRandom()].Hide(false);
                inactiveBulbs.Add(lightBulbs[lBulbRand.randomRule.getLastBlock()]);
                results[i] = (int)lightBulbs[lBulbRand.randomRule.getLastBlock()].Number.CurrentChildIndex;
            }
            for (int i = 0; i < results.Count; i++)
            {
                if (results[i] == -1)
                {
                    // Each empty slot takes the first visible number not already offered. For
                    // example, run 2, 3, 4, 5, 6 with blank 4 gives [4, 2, 3].
                    results[i] = (int)lightBulbs.Where(temp => !temp.isHidden && !results.Contains((int)temp.Number.CurrentChildIndex)).FirstOrDefault().Number.CurrentChildIndex;
                }
            }
            // Each answer bulb reads one slot, so there can be at most three answer bulbs.
            for (int i = 0; i < answerLightBulbs.Length; i++)
            {
                answerLightBulbs[i].gameObject.SetActive(true);
                answerLightBulbs[i].Show();
                answerLightBulbs[i].Number.setCurrentChildIndex(results[i]);
            }
            inactiveBulbs[currentBlinkingBulb].Blink();
        }
        private int[] GenerateNumbers()
        {
            int[] results = new int[lightBulbs.Length];

            // Ascending runs draw a start from Randomizer(0, 4) and descending runs from
            // Randomizer(5, 8); each later bulb steps by one, so a descending start of 7 gives 7,
            // 6, 5 and so on.
            EduUtils.GameUtil.Randomizer ascendingStarts = new EduUtils.GameUtil.Randomizer(0, 4, false);
            EduUtils.GameUtil.Randomizer descendingStarts = new EduUtils.GameUtil.Randomizer(5, 8, false);
            bool isAscending = UnityEngine.Random.value > .5f;
            int startingNumber = isAscending ? ascendingStarts.getRandom() : descendingStarts.getRandom();

            for (int i = 0; i < lightBulbs.Length; i++)
            {
                results[i] = isAscending ? startingNumber + i : startingNumber - i;
            }

            return results;
        }

    }
}
