/*
 * Runs a word-balloon ordering game: each round spawns a balloon showing a random object, deals
 * that object's pieces to the clouds in a shuffled order and plays the object's voice clip. The
 * player taps two clouds to swap them, then presses check. IsGoodOrder reads the clouds
 * nearest-first from a fixed point and requires piece indices 0, 1, 2 and so on. A right order
 * floats the balloon up and spawns stars, and their completion advances the count and starts a
 * fade. The fade's VISIBLE event clears the round and calls Ask again, while INVISIBLE reopens
 * input. canClick is shared by the cloud, relisten and check handlers and is closed during swaps
 * and after a win.
 */
using System.Collections.Generic;
using System.Linq;

using UnityEngine;

using DG.Tweening;


using EduUtils.Sound;
using EduUtils.Common;
using EduUtils.Visual.FadeScreen;
using EduUtils.Visual;
using EduUtils.Events;
using EduUtils.GameUtil;
using Scripts.Interface;

#pragma warning disable

namespace Games.Game11
{
    /// <summary>
    /// 1- Forme um Balão:
    /// -Separar peças do Balão dentro da Nuvem Correta
    /// -Peças ou Pedacinhos do Balão na ordem correta
    /// OBS:. Palavra do Balão de ter som e estar Rimado e Escrito
    /// </summary>
    public class BalloonWordGame : MainGameScript<GameObject>
    {
        private bool canClick = true;
        public AudioClip goodFXClip, badFXClip;
        /// <summary>
        /// Voice clips in the same order as the balloon object's variants; PlayQ indexes them by
        /// the drawn variant.
        /// </summary>
        public AudioClip[] Clips;

        public ParticleSystemCleaner starsFX;
        public GameObject ballonPrefab;
        public GameObject relistenButton, checkButton;
        /// <summary>
        /// The shuffle in Ask reorders this array in place, so array order does not match screen
        /// order.
        /// </summary>
        public ObjectSequence[] clouds;

      
        public int toAsk;
        [ReadOnly]
        public int asked;

        public LifeHUD lifeHUD;


        #region randoms
       
        private Randomizer ballonObjectRandom;
   
        #endregion
        private GameObject ballon;
        private FadeScreen FSCreen;
        /// <summary>
        /// The first cloud of a pending swap, or null when none is selected.
        /// </summary>
        private Transform clickedCloud;


        #region sounds
        EduUtils.Sound.SoundManager sManager;
        List<EduUtils.Sound.SoundClip> SoundClips;
        EduUtils.Sound.SoundClip GoodFXSoundClip;
        EduUtils.Sound.SoundClip BadFXSoundClip;
        #endregion

        public void Start()
        {

            EduUtils.Sound.SoundManager.reset();
            sManager = EduUtils.Sound.SoundManager.getInstance();
            SoundClips = sManager.addSounds(Clips, "VOICE");
            GoodFXSoundClip = sManager.addSound(goodFXClip, "SFX");
            BadFXSoundClip = sManager.addSound(badFXClip, "SFX");


            FSCreen = FadeScreen.CreateFadeScreen(FadeState.INVISIBLE, "foreground9");
           FSCreen.FadeEvent += FSCreen_FadeEvent;
    

            // Index 1 takes the second ObjectSequence in the prefab hierarchy; Ask picks the same
            // one on each spawned balloon, so variant indices line up.
            ballonObjectRandom = new Randomizer(ballonPrefab.GetComponentsInChildren<ObjectSequence>()[1].children, false);

            foreach (var item in clouds)
            {
                item.gameObject.AddComponent<SequenceMouseEvent>().MouseEvent += OnCloudClick;
            }

            relistenButton.AddComponent<MouseEventSystem>().MouseEvent += DoRelisten;


            checkButton.AddComponent<MouseEventSystem>().MouseEvent += DoCheck;

            Ask();

        }

        private void FSCreen_FadeEvent(FadeScreen target, FadeState state)
        {
            if (state == FadeState.INVISIBLE)
            {
                canClick = true;
            }
            else if (state == FadeState.VISIBLE)
            {
                // Clears the old balloon and any half-made selection before the next round is
                // dealt.
                if (ballon)
                {
                    Destroy(ballon.gameObject);
                }
                if (clickedCloud != null)
                {
                    clickedCloud.GetChild(0).gameObject.SetActive(false);
                    clickedCloud = null;
                }
                
                Ask();
            }
        }

        private void DoRelisten(GameObject target, MouseEventType type)
        {

            if (type == MouseEventType.MouseUp && canClick)
            {
                PlayQ();
            }
        }

        private void DoCheck(GameObject target, MouseEventType type)
        {

            if (type == MouseEventType.MouseUp && canClick)
            {
                if (IsGoodOrder())
                {
                    canClick = false;
                    Debug.Log("GOOD!");
                    GoodFXSoundClip.Play();
                    ballon.transform.DOMoveY(10, 1);
                    Instantiate(starsFX, Vector3.zero, transform.rotation).ParticleSystemDone += BalloonWordGame_ParticleSystemDone;
                }
                else
                {

                    if (lifeHUD.decreaseLifes() > 0)
                    {
                        BadFXSoundClip.Play();
                        Debug.Log("BAD!");
                        // A wrong check hides the check button until the next swap shows it again,
                        // so the same order can't be checked twice.
                        checkButton.gameObject.SetActive(false);
                    }
                    else
                    {
                        canClick = false;
                        die();
                    }

                }
            }
        }

        private void BalloonWordGame_ParticleSystemDone(ParticleSystemEvent target)
        {
            asked++;
            if (asked < toAsk)
            {

                FSCreen.FadeInOut(0.7f, 0.5f);
            }
            else
            {
                Debug.Log("END GAME!");
                die(true);
            }
        }

        private bool IsGoodOrder()
        {
            List<ObjectSequence> objects = new List<ObjectSequence>();
            objects.AddRange(clouds);
            // Clouds are ranked by local distance from this point, so the nearest cloud must hold
            // piece 0, the next piece 1, and so on.
            Vector3 mesureFrom = new Vector3(-12, -3.75f, 0);
            objects = SortByDistance(objects, mesureFrom);
            for (int i = 0; i < objects.Count; i++)
            {
                // Index 0 is the cloud itself, so index 1 is the next ObjectSequence below it,
                // read as the cloud's piece.
                if (objects[i].GetComponentsInChildren<ObjectSequence>()[1].CurrentChildIndex != i)
                {
                    return false;
                }
            }
            return true;
        }

        public List<ObjectSequence> SortByDistance(List<ObjectSequence> objects, Vector3 mesureFrom)
        {
            return objects.OrderBy(x => Vector3.Distance(x.transform.localPosition, mesureFrom)).ToList();
        }


        private void OnCloudClick(ObjectSequence target, MouseEventType type)
        {
            if (type == MouseEventType.MouseUp && canClick)
            {
                // Turns on the cloud's first child as its selection mark.
                target.transform.GetChild(0).gameObject.SetActive(true);

                // A second tap swaps with the stored cloud; tapping the same cloud twice swaps it
                // with itself, which only clears the selection.
                if (clickedCloud != null)
                {
                    Swap(clickedCloud, target.transform);
                }
                else
                {
                    clickedCloud = target.transform;
                }
            }
        }



        private void Swap(Transform t1, Transform t2)
        {
            // Input stays locked until the tween ends, so a third tap can't start an overlapping
            // swap.
            canClick = false;
            Vector3 position1 = t1.position;
            Vector3 position2 = t2.position;
            int siblingIndex1 = t1.GetSiblingIndex();
            int siblingIndex2 = t2.GetSiblingIndex();
            // Sibling order is swapped along with the positions.
            t1.transform.SetSiblingIndex(siblingIndex2);
            t2.transform.SetSiblingIndex(siblingIndex1);

            t1.transform.DOMove(position2, 0.25f);
            // Both tweens last 0.25 s, so the second one's completion cleans up for both.
            t2.transform.DOMove(position1, 0.25f).OnComplete(() => {
                t1.GetChild(0).gameObject.SetActive(false);
                t2.GetChild(0).gameObject.SetActive(false);
                clickedCloud = null;
                canClick = true;
                checkButton.gameObject.SetActive(true);
            });




        }
        private void Ask()
        {
            int objectIndex = ballonObjectRandom.getRandom();
            ballon = Instantiate(ballonPrefab);

            var os = ballon.GetComponentsInChildren<ObjectSequence>()[1];
            os.setCurrentChildIndex(objectIndex);
            bool shuffled = false;

            // Reshuffles until the dealt order is not already correct, so every round needs at
            // least one swap.
            while (!shuffled)
            {
                shuffled = true;

                ArrayUtils.randomize(ref clouds);
                for (int i = 0; i < clouds.Length; i++)
                {

                    clouds[i].setCurrentChildIndex(objectIndex);
                    // Cloud i gets piece i, so after the shuffle the piece a cloud holds is its
                    // index in the randomized array, not its place on screen.
                    clouds[i].CurrentChild.GetComponent<ObjectSequence>().setCurrentChildIndex(i);
                }

                if (IsGoodOrder())
                {
                    shuffled = false;
                }

            }


            Debug.Log("Asking for: " + os.CurrentChild.name);
            PlayQ();

        }


        private void PlayQ()
        {
            // A replay is skipped while the clip is still playing, so repeated relisten taps don't
            // stack.
            if (!sManager.IsPlaying(SoundClips[ballonObjectRandom.randomRule.getLastBlock()]))
            {
                sManager.Play(SoundClips[ballonObjectRandom.randomRule.getLastBlock()]);
            }
        }


    }
}
