/*
 * Plays a memory-pairs game over the shapes array. ShowLevel shuffles the cards and deals three
 * targets, each with a twin, and OnShapeClick turns cards up and speaks a word for each. Once two
 * different cards are up, clicks stop and ShowSelected waits showDuration, then freezes a matching
 * pair or turns a mismatch back down. Three matches end a round. After rounds rounds the game is
 * won; otherwise a fade starts whose midpoint resets every card and deals again, and whose end
 * turns clicks back on.
 */
using DG.Tweening;
using EduUtils.Common;
using EduUtils.Events;
using EduUtils.GameUtil;
using EduUtils.Visual;
using EduUtils.Visual.FadeScreen;
using System;
using System.Collections;
using System.Collections.Generic;
using EduUtils.Sound;
using UnityEngine;
using Random = UnityEngine.Random;

namespace Games.Game3
{
    public class MemoryShapeGame : Scripts.Interface.MainGameScript<int>
    {
        public ParticleSystemCleaner starsFX;
        public float showDuration = .25f;
        public ClickableShape[] shapes;

        public AudioClip turnClip, matchClip;
        public AudioClip[] allWords;
        public List<SoundClip> allWordSounds;

        [Range(1, 4)]
        public int rounds;

        [ReadOnly]
        public int currentRound;

        /// <summary>
        /// Draws shape indices from the first card's set but applies them to every card's set, so
        /// all sets need the same children.
        /// </summary>
        private Randomizer shapeChildRandom;
        private ClickableShape firstSelected;
        private ClickableShape secondSelected;
        private bool canClick = true;
        private FadeScreen FSCreen;
        private int found;
        private SoundClip matchSound;
        /// <summary>
        /// Pairs per round: ShowLevel deals this many targets, and ShowSelected ends the round at
        /// this count.
        /// </summary>
        private const int TO_FIND = 3;

        public void Start()
        {
            matchSound = SoundManager.getInstance().addSound(matchClip, "SFX");
            allWordSounds = SoundManager.getInstance().addSounds(allWords, "VOICE");
            shapeChildRandom = new Randomizer(shapes[0].shapeSet.children, false);
            FSCreen = FadeScreen.CreateFadeScreen(FadeState.INVISIBLE, "foreground9");
            FSCreen.FadeEvent += FSCreen_FadeEvent;
            
            foreach (ClickableShape shape in shapes)
            {
                 // Each card gets its own mouse event component, which passes the card itself to
                 // OnShapeClick.
                 shape.gameObject.AddComponent<MemoryClickableShapeMouseEvent>().MouseEvent += OnShapeClick;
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
                 foreach (ClickableShape shape in shapes)
                 {
                    shape.ResetShape();
                 }
                 ShowLevel();
             }
        }

        private void OnShapeClick(ClickableShape target, MouseEventType type)
        {
            if(type == MouseEventType.MOUSE_RELEASE && canClick)
            { 
                // Matched cards ignore clicks.
                if (target.isLocked)
                    return;                         
                target.Show();
                // The voice clip name comes from the current child of the card's current inner
                // sequence: take the text between its first and second underscore and drop that
                // text's first character.
                string soundName = target.shapeSet.GetCurrentSavedComponent<ObjectSequence>().CurrentChild.name.Split('_')[1].Substring(1);
                // The first pick stores the card. Picking the same card again plays nothing and
                // leaves secondSelected empty.
                if (firstSelected == null)
                {                    
                    firstSelected = target;                    
                    StopAllWords();                    
                    SoundManager.getInstance().getLayerByName("VOICE").getSoundByName(soundName).Play();                    
                }
                else if(target != firstSelected)
                {
                    StopAllWords();
                    SoundManager.getInstance().getLayerByName("VOICE").getSoundByName(soundName).Play();
                    secondSelected = target;
                }

                // With two cards up, input stops until ShowSelected ends. The comparison uses only
                // the outer shape index, so the two variants of one shape count as a match.
                if(firstSelected != null && secondSelected != null)
                {
                    canClick = false;
                    StartCoroutine(ShowSelected((int)firstSelected.shapeSet.CurrentChildIndex, (int)secondSelected.shapeSet.CurrentChildIndex));
                }
            }
        }
        private void StopAllWords()
        {
            foreach(AudibleSound sound in SoundManager.getInstance().getAudibleSoundsByLayer("VOICE"))
            {
                sound.Stop();
            }
        }
        private IEnumerator ShowSelected(int left, int right)
        {
            yield return new WaitForSeconds(showDuration);
            // The comparison waits showDuration so both faces stay visible for that long.
            if (left == right)
            {
                found++;
                Debug.Log("GOOD!");
                firstSelected.Freeze();
                secondSelected.Freeze();

                Instantiate(starsFX, firstSelected.transform.position, transform.rotation);
                Instantiate(starsFX, secondSelected.transform.position, transform.rotation);
                matchSound.Play();
                firstSelected = null;
                secondSelected = null;

                // On the third match, found resets for the next round; after another pause the
                // game is either won or a fade starts.
                if (found >= TO_FIND)
                {
                    Debug.Log("Match Done!");
                    found = 0;
                    yield return new WaitForSeconds(showDuration);
                    currentRound++;
                    if(currentRound >= rounds)
                    {
                        die((int)GameState.WIN);
                        yield break;
                    }
                    else
                    {
                        FSCreen.FadeInOut(0.7f, .5f);
                        yield break; // clicks come back when the fade is over
                    }
                }
            }
            else
            {
                // Mismatch: both covers fade back in and the picks clear.
                Debug.Log("BAD!");
                firstSelected.Hide();
                secondSelected.Hide();

                firstSelected = null;
                secondSelected = null;
            }
            // Reached after a mismatch, or after a match that does not finish the round.
            canClick = true;
            
        }
        private void ShowLevel()
        {
            // Shuffling first makes the first TO_FIND cards random targets.
            ArrayUtils.randomize(ref shapes);           
            ClickableShape[] toFind = new ClickableShape[TO_FIND];
            
            for (int i = 0; i < TO_FIND; i++)
            {
                // Each target gets a drawn shape and inner variant 0.
                shapes[i].shapeSet.setCurrentChildIndex(shapeChildRandom.getRandom());
                shapes[i].shapeSet.CurrentChild.GetComponent<ObjectSequence>().setCurrentChildIndex(0);
                toFind[i] = shapes[i];
            }

            // Every other card copies the next target's shape with variant 1, in order. Each
            // target is paired exactly once only when shapes holds 2 × TO_FIND cards; for example,
            // six cards give three pairs.
            int j = 0;
            for (int i = 0; i < shapes.Length; i++)
            {
                if (Array.IndexOf(toFind, shapes[i]) == -1)
                {
                    shapes[i].shapeSet.setCurrentChildIndex(toFind[j].shapeSet.CurrentChildIndex);
                    shapes[i].shapeSet.CurrentChild.GetComponent<ObjectSequence>().setCurrentChildIndex(1);
                    j++;
                }
            }
        }
    }
}
