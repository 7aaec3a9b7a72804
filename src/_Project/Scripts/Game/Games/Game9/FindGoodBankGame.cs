/*
 * Runs a listening round over a set of banks: a voice clip names a target bank, and the player
 * clicks banks until two correct ones are found. Each correct click parents a random character to
 * the clicked bank. The first correct click immediately asks for a new target. The second locks
 * input and plays a star effect whose end counts the round and then either ends the game or starts
 * a fade. Under full cover the characters are destroyed; once the fade clears, the count is reset
 * and a new target is asked. Wrong clicks cost a life without changing the target.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Scripts.Interface;
using EduUtils.GameUtil;
using UnityEngine;
using EduUtils;
using MathUtil;
using EduUtils.Events;
using EduUtils.Sound;
using EduUtils.Visual;
using EduUtils.Visual.FadeScreen;
using EduUtils.Visual.GFX;
using UnityEngine.UI;
using DG.Tweening;
using Random = UnityEngine.Random;

namespace Games.Game9
{
    public class FindGoodBankGame : MainGameScript<GameObject>
    {
        public AudioClip goodFXClip;
        public AudioClip badFXClip;
        private SoundManager sManager;
        /// <summary>
        /// Voice clips in the order of clips; the target bank's index in banks selects its clip, so
        /// both arrays must line up.
        /// </summary>
        List<SoundClip> SoundClips;
        SoundClip GoodFXSoundClip;
        SoundClip BadFXSoundClip;
        public ParticleSystemCleaner starsFX;
        public ObjectSequence charactersPrefab;

        public AudioClip[] clips;
        public GameObject[] banks;
        public GameObject relistenButton;

        private Randomizer bankRandom;
        private FadeScreen FSCreen;
        private ObjectSequence spawnedCharacter;

        private bool canClick = true;
        /// <summary>
        /// Correct banks found in the current round; reaching two ends the round.
        /// </summary>
        private int found;
        private Randomizer characterRandom;
        /// <summary>
        /// Characters spawned this round, destroyed when the fade covers the screen.
        /// </summary>
        private List<ObjectSequence> Characters = new List<ObjectSequence>();

        /// <summary>
        /// Rounds per game, each needing two correct banks.
        /// </summary>
        [Range(1,4)] public int toAsk;
        [ReadOnly]
        public int asked;
        public LifeHUD lifeHUD;

        public void Start()
        {
            SoundManager.reset();

            sManager = SoundManager.getInstance();
            SoundClips = sManager.addSounds(clips,"VOICE");
            GoodFXSoundClip = sManager.addSound(goodFXClip, "SFX");
            BadFXSoundClip = sManager.addSound(badFXClip, "SFX");

            bankRandom = new Randomizer(banks, false);
            FSCreen = FadeScreen.CreateFadeScreen(FadeState.INVISIBLE, "foreground9");
            FSCreen.FadeEvent += FSCreen_FadeEvent;

            foreach (GameObject b in banks)
            {
                b.AddComponent<MouseEventSystem>().MouseEvent += OnBankClick;
            }

            relistenButton.AddComponent<MouseEventSystem>().MouseEvent += DoRelisten;

            characterRandom = new Randomizer(charactersPrefab.children, true);

            Ask();
        }

        void DoRelisten(GameObject target, MouseEventType type)
        {
            if(type == MouseEventType.MOUSE_DOWN)
            {
                if (canClick)
                PlayCurrentQ();
            }
        }

        /// <summary>
        /// Here the next question starts only after the fade clears, once found and the character
        /// list are reset.
        /// </summary>
        private void FSCreen_FadeEvent(FadeScreen target, FadeState state)
        {
            if(state == FadeState.INVISIBLE)
            {
                canClick = true;
                found = 0;
                Characters = new List<ObjectSequence>();
                Ask();
            }
            else if (state == FadeState.VISIBLE)
            {
                foreach (ObjectSequence os in Characters)
                {
                    Destroy(os.gameObject);
                }

                if (spawnedCharacter)
                    Destroy(spawnedCharacter.gameObject);
            }
        }

        /// <summary>
        /// Draws a new target bank; the result is not kept, and PlayCurrentQ and OnBankClick read
        /// the target through bankRandom.randomRule.getLastBlock().
        /// </summary>
        void Ask()
        {
            RegisterQuestion(false);
            bankRandom.getRandom(false);

            PlayCurrentQ();
        }

        void PlayCurrentQ()
        {
            // Skips playback while the same clip is already playing, so relisten taps don't stack.
            if (!sManager.IsPlaying(SoundClips[bankRandom.randomRule.getLastBlock()]))
                sManager.Play(SoundClips[bankRandom.randomRule.getLastBlock()]);
        }

        void OnBankClick(GameObject target, MouseEventType type)
        {
            if (type == MouseEventType.MOUSE_DOWN)
            {
                if (canClick)
                {
                    // The clicked bank's position in banks is compared with the target index.
                    if (Array.IndexOf(banks, target) == bankRandom.randomRule.getLastBlock()) {
                        found++;

                        Debug.Log("GOOD!");
                        GoodFXSoundClip.Play();

                        float x = 0;
                        Vector3 scale = Vector3.one;
                        float y = 0.5f;

                        // Offset and scale come from the bank's name. For example, a bank named
                        // "B2_1" ends with "1", so x is 0.35, and it contains neither "1_" nor
                        // "3_", so scale stays 1; y is always 0.5.
                        if (target.name.EndsWith("1")) {
                            x = 0.35f;
                        } else if (target.name.EndsWith("3")) {
                            x = -0.35f;
                        }

                        if (target.name.Contains("1_")) {
                            scale = new Vector3(1.1f, 1.1f, 1.1f);
                        } else if (target.name.Contains("3_")) {
                            scale = new Vector3(0.7f, 0.7f, 0.7f);
                        }
                        
                        Vector3 pos = new Vector3(x, y, 0);

                        spawnedCharacter = Instantiate(charactersPrefab);
                        spawnedCharacter.setCurrentChildIndex(characterRandom.getRandom(false));
                        // Parented to the bank first, so the position and scale below are in the
                        // bank's local space.
                        spawnedCharacter.transform.SetParent(target.transform);

                        Characters.Add(spawnedCharacter);

                        spawnedCharacter.transform.localPosition = pos;
                        spawnedCharacter.transform.localScale = scale;

                        RegisterAnswer(true, target);

                        // After the first correct bank a new target is asked at once; the second
                        // locks clicks and starts the star effect.
                        if(found >= 2) {
                            canClick = false;
                            Instantiate(starsFX, Vector3.zero, transform.rotation).ParticleSystemDone += FindGoodBankGame_ParticleSystemDone;
                        } else {
                            Ask();
                        }
                    }
                    else if(IsUniqueBadAnswer(target))
                    {
                        if (lifeHUD.decreaseLifes() > 0)
                        {
                            RegisterAnswer(false, target);
                            BadFXSoundClip.Play();

                            Debug.Log("BAD!");
                        }
                        else
                        {
                            canClick = false;
                            die(0);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Called when the star effect ends; the round is counted, then die(1) runs after toAsk
        /// rounds, otherwise FadeInOut starts the cleanup and the next round.
        /// </summary>
        private void FindGoodBankGame_ParticleSystemDone(ParticleSystemEvent target)
        {
            asked++;
            if (asked >= toAsk)
            {
                die(1);
                Debug.Log("END GAME!");
            }
            else
            {
                FSCreen.FadeInOut(0.7f, 0.5f);
            }
        }
    }
}
