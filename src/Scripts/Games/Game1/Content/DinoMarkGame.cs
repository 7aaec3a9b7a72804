/*
 * Runs a counting round loop: a random dino variant appears with a random number of matching marks
 * scattered over preset spots, and the player taps the button for that count. Start wires up
 * sound, the fade screen and the button handlers, then AskQ builds the first round. doButtonClick
 * judges each tap. A right tap runs DoGoodAnim, which fades and calls AskQ again until toAsk
 * rounds have been asked, while wrong taps drain the LifeHUD. canClick is shared by all three and
 * shuts input between a result and the next round.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;


using EduUtils.Common;
using EduUtils.Visual.FadeScreen;
using EduUtils.Visual;
using EduUtils.GameUtil;
using EduUtils.Events;
using Scripts.Interface;

namespace Games.Game1
{
    public class DinoMarkGame : MainGameScript<GameObject>
    {

        public AudioClip goodFXClip, badFXClip;

        public ParticleSystemCleaner starsFX;


        /// <summary>
        /// Spots where marks may be placed; each round draws from a fresh randomizer over this
        /// array.
        /// </summary>
        public Transform[] markPositions;

        public ObjectSequence markPrefab;
        public ObjectSequence dino;

        public GameObject[] buttons;
        public LifeHUD lifeHUD;


        /// <summary>
        /// Number of rounds to play, compared against asked, which AskQ raises as each round is
        /// built.
        /// </summary>
        public int toAsk;

        [ReadOnly]
        public int asked;


        private Randomizer dinoRandom;
        private Randomizer numberRandom = new Randomizer(8,10,false);
        private Randomizer positionRandom;
        private FadeScreen FSCreen;
        private List<ObjectSequence> spawnedMarks;

        /// <summary>
        /// Cleared on a right answer or on death and set again by AskQ, so taps during the reward
        /// animation are ignored.
        /// </summary>
        private bool canClick = true;




        #region sound
        EduUtils.Sound.SoundManager sManager;

        EduUtils.Sound.SoundClip GoodFXSoundClip;
        EduUtils.Sound.SoundClip BadFXSoundClip;
        #endregion


        /// <summary>
        /// Count of marks in the current round, and the value a button's name must end with.
        /// </summary>
        private int markCount;
        private List<GameObject> badButtons;

        // Start is called before the first frame update
        public void Start()
        {

            FSCreen = FadeScreen.CreateFadeScreen(FadeState.INVISIBLE, "foreground9");

            EduUtils.Sound.SoundManager.reset();
            sManager = EduUtils.Sound.SoundManager.getInstance();
            GoodFXSoundClip = sManager.addSound(goodFXClip, "SFX");
            BadFXSoundClip = sManager.addSound(badFXClip, "SFX");
            dinoRandom = new Randomizer(dino.children, false);



            foreach (var item in buttons)
            {

                item.GetOrAddComponent<MouseEventSystem>().MouseEvent += doButtonClick;
            }

            AskQ();
        }

        private void doButtonClick(GameObject target, MouseEventType type)
        {

            if (type == MouseEventType.MouseUp && canClick)
            {
                // A button is right when its name ends with the count as text, e.g. markCount 9
                // accepts a button named "Button9".
                if (target.name.EndsWith(markCount.ToString()))
                {
                    RegisterAnswer(true, target);
                    StartCoroutine(DoGoodAnim(target));

                    GoodFXSoundClip.Play();
                    canClick = false;
                }
                else if (IsUniqueBadAnswer(target))
                {

                    // Only a wrong button that IsUniqueBadAnswer accepts costs a life; when no
                    // lives remain, input locks and die ends the game instead of recording the
                    // answer.
                    if (lifeHUD.decreaseLifes() > 0)
                    {
                        badButtons.Add(target);
                        Debug.Log("bad click");
                        BadFXSoundClip.Play();


                        RegisterAnswer(false, target);
                    }
                    else
                    {
                        canClick = false;
                        die();
                    }

                }
            }

        }

        private IEnumerator DoGoodAnim(GameObject target)
        {

            Instantiate(starsFX, target.transform.position, Quaternion.identity);
            yield return new WaitForSeconds(0.5f);

            // asked already counts the round just answered because AskQ raises it, so with toAsk 3
            // the third right answer ends the game.
            if (asked < toAsk)
            {
                FSCreen.FadeInOut(0.7f, 0.5f);
                // The next round is built 0.7 s after the fade starts, the same value passed as
                // FadeInOut's first argument.
                yield return new WaitForSeconds(0.7f);
                AskQ();
            }
            else
            {
                yield return new WaitForSeconds(1);
                Debug.Log("end game good!");
                die(true);
            }

        }

        private void AskQ()
        {
            badButtons = new List<GameObject>();
            // A new position randomizer each round, so marks are drawn from the full set of spots
            // again.
            positionRandom = new Randomizer(markPositions, false);
            markCount = numberRandom.getRandom();
            dino.setCurrentChildIndex(dinoRandom.getRandom());

            // Null only before the first round; afterwards the previous round's marks are
            // destroyed before new ones spawn.
            if (spawnedMarks != null)
            {

                for (int i = 0; i < spawnedMarks.Count; i++)
                {
                    Destroy(spawnedMarks[i].gameObject);
                }
            }
 
            spawnedMarks = new List<ObjectSequence>();
            for (int i = 0; i < markCount; i++)
            {
                ObjectSequence os = Instantiate(markPrefab);
                // Each mark shows the same variant index as the dino.
                os.CurrentChildIndex = dino.CurrentChildIndex;
                os.transform.position = markPositions[positionRandom.getRandom()].position;

                spawnedMarks.Add(os);
            }


            asked++;
            canClick = true;


            Debug.Log(markCount);

  
            RegisterQuestion();

            
        }
    }
}
