/*
 * Runs an ice-cream ordering game. A voice names a randomly picked item, and the player builds a
 * stack of scoops by clicking the cornet to add one or any scoop to remove one, then presses the
 * check button. The item's child name carries the required scoop count before the underscore and
 * the voice clip name after it. A correct check locks input and plays a star effect whose end
 * either finishes the game after toAsk rounds or starts a fade. The fade's VISIBLE event builds
 * the next question with DoAsk, and its INVISIBLE event unlocks clicks. A wrong check costs a life
 * and empties the cone.
 */
using Scripts.Interface;
using EduUtils.Common;
using EduUtils.GameUtil;
using DG.Tweening;
using EduUtils.Visual;
using EduUtils.Visual.FadeScreen;
using EduUtils.Events;
using EduUtils.Sound;
using System.Collections.Generic;
using UnityEngine;

namespace Games.Game14
{

    public class MouseIcecreamGame : MainGameScript<int>
    {
        #region groups
        public LifeHUD lifeHUD;
        #endregion
        #region content
        public AudioClip goodFXClip;
        public AudioClip badFXClip;
        // int to ask
        public int toAsk;
        [ReadOnly]
        public int asked;
        public ParticleSystemCleaner starsFX;
        //for voices
        public AudioClip[] Clips;
        //Mouse mouth
        public ObjectSequence mouseMouth;
        //nouriture 
        public ObjectSequence objectsPrefab;
        public ObjectSequence globe;
        public GameObject cornet;
        public GameObject relistenButton;
        public GameObject checkButton;
        /// <summary>
        /// Chooses which child of objectsPrefab each new question shows.
        /// </summary>
        private Randomizer objectRandom;
        private bool canClick = true;
        //Sound system for voices
        public List<SoundClip> SoundClips;
        SoundManager sManager;
        private FadeScreen FSCreen;
        /// <summary>
        /// The item spawned for the current question; DoAsk replaces it each round.
        /// </summary>
        private ObjectSequence currentObject;
        /// <summary>
        /// Scoop count, which is also the globe child index shown. The click handlers keep it
        /// between 0 and globe.children.Length - 1, and it is reset to 0 for each question and
        /// after a wrong check.
        /// </summary>
        [SerializeField]
        private int currentGlobIndex;
        private PolygonCollider2D[] allGlobes;
        #endregion

        SoundClip GoodFXSoundClip;
        SoundClip BadFXSoundClip;
        // Use this for initialization
        public void Start()
        {
            SoundManager.reset();
            sManager = SoundManager.getInstance();
            SoundClips = sManager.addSounds(Clips, "VOICE");
            GoodFXSoundClip = sManager.addSound(goodFXClip, "SFX");
            BadFXSoundClip = sManager.addSound(badFXClip, "SFX");
            //add event to cornet button
            cornet.AddComponent<MouseEventSystem>().MouseEvent += OnCornetClick;
            //nouriture
            objectRandom = new Randomizer(objectsPrefab.children);
            //glob
            allGlobes = globe.GetComponentsInChildren<PolygonCollider2D>(true);
            // evenement pour glob
            foreach(PolygonCollider2D poly in allGlobes)
            {
                // The colliders are gathered from inactive globe states too, so every scoop gets
                // its handler up front.
                poly.gameObject.AddComponent<MouseEventSystem>().MouseEvent += OnGlobeClick;
            }
            //check button
            checkButton.AddComponent<MouseEventSystem>().MouseEvent += DoCheck;
            //FSCRear для анимаций и оффекты перехода при закрытии экрана при темной сцены // FadeOut
            FSCreen = FadeScreen.CreateFadeScreen(FadeState.INVISIBLE, "foreground9");
            FSCreen.FadeEvent += FSCreen_FadeEvent;
            //Проверка на  реплей
            relistenButton.AddComponent<MouseEventSystem>().MouseEvent += DoRelisten;
            DoAsk();
        }

        private void RandomizeColors()
        {
            // Draws picture indexes from the options of the first scoop found under globe child 1.
            Randomizer randomizer = new Randomizer(globe.children[1].GetComponentInChildren<ObjectSequence>(true).children);
            int[] indexes = new int[4];
            // Four draws, one per scoop slot, so no globe state may hold more than four scoop
            // children.
            for (int i = 0; i < 4; i++)
            {
                indexes[i] = randomizer.getRandom();
            }

            // Child 0 is skipped, and scoop x gets indexes[x] in every state, so a scoop keeps its
            // colour as the stack grows or shrinks.
            for (int i = 1; i < globe.transform.childCount; i++)
            {
                Transform scoops = globe.transform.GetChild(i);
                for (int x = 0; x < scoops.childCount; x++)
                {
                    scoops.transform.GetChild(x).gameObject.GetComponent<ObjectSequence>().setCurrentChildIndex(indexes[x]);

                }
            }
        }

        private void DoRelisten(GameObject target, MouseEventType type)
        {
            //Проверка нажатия на клавишу повторного чтения
            if (type == MouseEventType.MOUSE_DOWN && canClick)
            {
                PlayCurrentObjectClip();
            }
        }
        private void FSCreen_FadeEvent(FadeScreen target, FadeState state)
        {

            if (state == FadeState.INVISIBLE)
            {
                canClick = true;
            }
            else if (state == FadeState.VISIBLE)
            {
                ResetMouth();
                DoAsk();
            }
        }
        private void DoCheck(GameObject target, MouseEventType type)
        {
            if (type == MouseEventType.MOUSE_DOWN && canClick)
            {
                // For a name such as "3_x", globId is 3, the scoop count this item needs;
                // int.Parse throws if the part before the underscore is not a number.
                int globId = int.Parse(currentObject.CurrentChild.name.Split('_')[0]);
                // An empty cone is ignored: no life is lost and nothing is recorded.
                if (currentGlobIndex == 0)
                {
                    return;
                }

                if (globId == currentGlobIndex)
                {
                     //GOOD!
                    canClick = false;
                    Debug.Log("GOOD!");
                    //играет успешно
                    GoodFXSoundClip.Play();
                    mouseMouth.setCurrentChildIndex(1);
                    //звездочик
                    GameObject.Instantiate(starsFX, Vector3.zero, transform.rotation).ParticleSystemDone += MouseIcecreamGame_ParticleSystemDone;
                }
                else
                {
                    //BAD!
                    if (lifeHUD.decreaseLifes() > 0)
                    {
                        // return the glob global colors
                        currentGlobIndex = 0;
                        // A wrong check empties the cone, so the player restarts the stack.
                        ShowGlobe();
                        mouseMouth.setCurrentChildIndex(2);
                        //Сломленая мышка 
                        CancelInvoke("ResetMouth");
                        // Cancelling first restarts the one-second timer on every wrong check, so
                        // the sad mouth lasts a full second after the latest one.
                        Invoke("ResetMouth", 1f);
                        Debug.Log("BAD!");
                        BadFXSoundClip.Play();
                    }
                    else
                    {
                        canClick = false;
                        //Game over
                        die(0);
                    }

                }
            }
        }
        private void ResetMouth()
        {
            mouseMouth.setCurrentChildIndex(0);
        }
        private void MouseIcecreamGame_ParticleSystemDone(ParticleSystemEvent target)
        {
            asked++;

            // With toAsk at 5, the fifth finished star effect ends the game with die(1) instead of
            // fading.
            if (asked >= toAsk)
            {
                die(1);
                Debug.Log("END GAME!");
                return;
            }
            //Пока не закончились все попытки - проиграть закрытие и открытие экрана
            FSCreen.FadeInOut(0.7f, 0.5f);
        }
        /// <summary>
        /// Clic on cornet  
        /// </summary>
        /// <param name="target"></param>
        /// <param name="type"></param>
        private void OnCornetClick(GameObject target, MouseEventType type)
        {
            if (type == MouseEventType.MOUSE_DOWN && canClick)
            {
                currentGlobIndex++;
                // Clamped to the last globe child: with five children, the count stops at 4.
                if (currentGlobIndex > globe.children.Length - 1)
                {
                    currentGlobIndex = globe.children.Length - 1;
                }
                ShowGlobe();
            }
        }

        /// <summary>
        /// Make a new question
        /// </summary>
        private void DoAsk()
        {
            RandomizeColors();
            //delete object instantiated
            if (currentObject)
            {
                // Only one item exists at a time. On the first call currentObject is still null,
                // and Unity's object-to-bool test skips this destroy.
                Destroy(currentObject.gameObject);
            }
            //создаем новый обьект 
            currentObject = GameObject.Instantiate(objectsPrefab);
            currentObject.setCurrentChildIndex(objectRandom.getRandom());
           
            currentGlobIndex = 0;
            Debug.Log(currentObject.CurrentChild.name.Split('_')[0]);
            PlayCurrentObjectClip();

            ShowGlobe();
        }

        private void PlayCurrentObjectClip()
        {
            // The part after the first underscore names the clip in the VOICE layer, so each item
            // child needs a name of the form count_clip.
            string objectName = currentObject.CurrentChild.name.Split('_')[1];
            SoundClip clip = sManager.getLayerByName("VOICE").getSoundByName(objectName);
            // Skipped while the clip is still playing, so repeated relisten presses do not overlap
            // it.
            if (!sManager.IsPlaying(clip))
            {
                sManager.Play(clip);
            }
        }

        private void ShowGlobe()
        {
            // Shows the globe child at currentGlobIndex, the same value DoCheck compares with the
            // item's count.
            globe.setCurrentChildIndex(currentGlobIndex);
        }


        /// <summary>
        /// Clic on globe
        /// </summary>
        /// <param name="target"></param>
        /// <param name="type"></param>
        private void OnGlobeClick(GameObject target, MouseEventType type)
        {
            if (type == MouseEventType.MOUSE_DOWN && canClick)
            {
                currentGlobIndex--;
                // Clamped at 0, so clicking a scoop on an empty cone has no effect.
                if (currentGlobIndex < 0)
                {

                    currentGlobIndex = 0;
                }
                ShowGlobe();
            }
        }
    }
}
