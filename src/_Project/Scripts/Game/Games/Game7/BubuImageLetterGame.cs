/*
 * Runs an image-to-letter round. A random picture is spawned, its voiced name plays, and the
 * player must click the answer circle whose letter matches the start of the picture's name. One
 * randomly chosen circle gets that letter, and the others get different letters; every circle gets
 * a random body. A correct click drops the other circles and plays a star effect whose end counts
 * the question and then either ends the game or starts a fade. Under full cover the scene is reset
 * and DoAsk builds the next question, and clicks reopen when the fade clears. Wrong clicks cost a
 * life, drop the clicked circle and briefly change bubu's frame.
 */
using System;
using System.Linq;
using Scripts.Interface;
using EduUtils.GameUtil;
using MathUtil;
using UnityEngine;
using EduUtils;
using EduUtils.Events;
using EduUtils.Sound;
using EduUtils.Visual;
using EduUtils.Visual.FadeScreen;
using EduUtils.Visual.GFX;
using EduUtils.Visual.Progress;

using DG.Tweening;

namespace Games.Game7
{
    public class BubuImageLetterGame : MainGameScript<GameObject>
    {
        private bool canClick = true;
        /// <summary>
        /// Voice clips, registered on the VOICE layer and looked up there by the current image
        /// child's name.
        /// </summary>
        public AudioClip[] Clips;

        public AudioClip goodFXClip;
        public AudioClip badFXClip;
        private SoundManager sManager;
        SoundClip GoodFXSoundClip;
        SoundClip BadFXSoundClip;
        public ParticleSystemCleaner starsFX;
        public Transform spawnPosition;
        public GameObject relistenButton;

        /// <summary>
        /// Each circle is read as having two ObjectSequence components beneath it: index 0 is the
        /// body and index 1 is the letter.
        /// </summary>
        public GameObject[] answerCircle;

        public ObjectSequence imagePrefab;
        public ObjectSequence bubu;

        private Randomizer imageRandom;
        private Randomizer letterRandom;

        private ObjectSequence spawnedImage;
        /// <summary>
        /// The expected answer, taken from the leading characters of the image child's name and
        /// compared with the name of the clicked circle's letter child.
        /// </summary>
        private string askString = "";

        private FadeScreen FSCreen;

        public int toAsk;
        [ReadOnly]
        public int asked;
        public LifeHUD lifeHUD;

        public void Start()
        {
            SoundManager.reset();

            sManager = SoundManager.getInstance();
            GoodFXSoundClip = sManager.addSound(goodFXClip,"SFX");
            BadFXSoundClip = sManager.addSound(badFXClip,"SFX");
            sManager.addSounds(Clips,"VOICE");

            foreach (GameObject circle in answerCircle) {
                circle.AddComponent<MouseEventSystem>().MouseEvent += OnAnswerCircleClick;
            }

            relistenButton.AddComponent<MouseEventSystem>().MouseEvent += DoRelisten;

            imageRandom = new Randomizer(imagePrefab.children);

            FSCreen = FadeScreen.CreateFadeScreen(FadeState.INVISIBLE, "foreground9");
            FSCreen.FadeEvent += FSCreen_FadeEvent;

            DoAsk();
        }

        /// <summary>
        /// Replays the current image's voice only when it is not already playing, so repeated taps
        /// don't stack.
        /// </summary>
        void DoRelisten(GameObject target, MouseEventType type)
        {
            if(type == MouseEventType.MOUSE_DOWN)
            {
                if(canClick)
                if (!sManager.IsPlaying(sManager.getLayerByName("VOICE").getSoundByName(spawnedImage.CurrentChild.name)))
                    sManager.Play(sManager.getLayerByName("VOICE").getSoundByName(spawnedImage.CurrentChild.name));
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
                // Runs while the screen is covered: bubu returns to frame 0, every ObjectResetter
                // gets DoReset, the old image is destroyed and the next question is built out of
                // view.
                ResetBubu();

                foreach (var item in FindObjectsOfType<ObjectResetter>())
                {
                    item.DoReset();
                }

                if (spawnedImage)
                    Destroy(spawnedImage.gameObject);

                DoAsk();
            }
        }

        public void DoAsk()
        {
            spawnedImage = Instantiate(imagePrefab, spawnPosition.position, Quaternion.identity);

            // The image is drawn from imagePrefab's children through imageRandom, which is created
            // once in Start and reused for every question.
            spawnedImage.setCurrentChildIndex(imageRandom.getRandom(false));

            Randomizer circlesRandomLet = new Randomizer(answerCircle);
            int selectedLetter = circlesRandomLet.getRandom(false);

            // The letter sequence of the circle that will hold the right answer.
            ObjectSequence letters = answerCircle[selectedLetter].GetComponentsInChildren<ObjectSequence>()[1];

            long[] twoLetterImages = { 15, 31, 32, 34 };
            askString = "";
            char[] imageNameChars = spawnedImage.CurrentChild.name.ToCharArray();

			if (Array.IndexOf(twoLetterImages, spawnedImage.CurrentChildIndex) != -1) {
                askString = imageNameChars[0].ToString() + imageNameChars[1].ToString();
            }
            else {
                askString = imageNameChars[0].ToString();
            }

            // A letter child named exactly askString must exist; otherwise FirstOrDefault returns
            // null and reading its transform throws.
            var gObj = letters.children.Where(e => e.name == askString).FirstOrDefault();
            int index = gObj.transform.GetSiblingIndex();

            letters.setCurrentChildIndex(index);

            // Wrong letters come from the same letter set with the right index blocked; for image
            // 31 the following index is blocked too.
            var rHeadLetters = new Randomizer(letters.children);
            // Bodies for all circles are drawn from circle 0's body children, so every circle must
            // share that body layout.
            var rBodyLetters = new Randomizer(answerCircle[0].GetComponentsInChildren<ObjectSequence>()[0].children);

            rHeadLetters.randomRule.addBlock(index);

            if (spawnedImage.CurrentChildIndex == 31) {
                rHeadLetters.randomRule.addBlock(index + 1);
            }

            for (int i = 0; i < answerCircle.Length; i++) {
                var circleSequence = answerCircle[i].GetComponentsInChildren<ObjectSequence>()[0];
                circleSequence.setCurrentChildIndex(rBodyLetters.getRandom(false));                    
                 
                // Only the chosen circle keeps the correct letter; the others take letters from
                // rHeadLetters.
                if (i != selectedLetter) {
                    var let = answerCircle[i].GetComponentsInChildren<ObjectSequence>()[1];

                    let.setCurrentChildIndex(rHeadLetters.getRandom(false));
                }
            }

            // The question voice plays automatically once the circles are set up.
            sManager.Play(sManager.getLayerByName("VOICE").getSoundByName(spawnedImage.CurrentChild.name));

            RegisterQuestion(false);

        }

        void OnAnswerCircleClick(GameObject target, MouseEventType type)
        {
            if (type == MouseEventType.MOUSE_DOWN)
            {
                if(canClick) { 
                    // Correctness compares the clicked circle's current letter child name with
                    // askString, not the circle's position.
                    if (target.GetComponentsInChildren<ObjectSequence>()[1].CurrentChild.name.Equals(askString))
                    {
                        RegisterAnswer(true, target);
                        canClick = false;

                        Instantiate(starsFX, spawnPosition.position, transform.rotation).ParticleSystemDone += BubuImageLetterGame_ParticleSystemDone;

                        Debug.Log("GOOD!");
                        GoodFXSoundClip.Play();

                        bubu.setCurrentChildIndex(1);

                        // Every other circle slides down to y -4 over 0.25 s, leaving the correct
                        // one in place.
                        foreach (var item in answerCircle)
                        {
                            if (item != target)
                            {
                                item.transform.DOMoveY(-4, 0.25f).SetEase(Ease.InOutBack);
                            }
                        }
                    }
                    else
                        if(IsUniqueBadAnswer(target))
                    {
                        if (lifeHUD.decreaseLifes() > 0)
                        {
                            RegisterAnswer(false, target);
                            bubu.setCurrentChildIndex(2);
                            // Only the clicked wrong circle drops.
                            target.transform.DOMoveY(-4, 0.25f).SetEase(Ease.InOutBack);
                            Debug.Log("bad!");
                            BadFXSoundClip.Play();

                            // Restarting the timer keeps bubu in frame 2 until one second after
                            // the latest mistake.
                            CancelInvoke("ResetBubu");
                            Invoke("ResetBubu", 1);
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

        public void ResetBubu()
        {
            bubu.setCurrentChildIndex(0);
        }

        /// <summary>
        /// Called when the star effect finishes; the question is counted here, then die(1) runs
        /// after toAsk questions, otherwise a fade leads into the next one.
        /// </summary>
        private void BubuImageLetterGame_ParticleSystemDone(ParticleSystemEvent target)
        {
            asked++;
            if (asked >= toAsk)
            {
                die(1);
                Debug.Log("GAME DONE!");
            }
            else
            {
                FSCreen.FadeInOut(0.7f, 0.5f);
            }
        }
    }
}
