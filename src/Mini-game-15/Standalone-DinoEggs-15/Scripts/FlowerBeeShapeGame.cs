/*
 * Runs a shape-finding game in which each flower holds two ObjectSequences: child 0 sets the
 * flower's look and child 1 its shape. ShowLevel sets both at random once; Ask then picks a
 * flower, plays the voice clip named after its shape and opens input. A click on the right flower
 * flies the bee to the shape, fades that flower, and asks again or reports a win after toAsk
 * questions. A wrong click costs a life, but only the first time that target is chosen.
 */
using EduUtils.Events;
using EduUtils.GameUtil;
using EduUtils.Visual;
using Scripts.Interface;
using System.Collections;
using UnityEngine;
using EduUtils.Sound;
using DG.Tweening;



namespace Games.Game17
{
    public class FlowerBeeShapeGame : MainGameScript<GameObject>
    {

        public AudioClip goodFXClip;
        public AudioClip badFXClip;
        /// <summary>
        /// Voice clips are looked up by name, so each clip must be named like the shape object it
        /// announces.
        /// </summary>
        public AudioClip[] Clips;

        public GameObject Bee;

        public GameObject[] Flowers;

        public GameObject relisteButton;

        public float distance;

        public float time;

        public LifeHUD lifeHUD;

        private SoundManager sManager;

        [Range(1f, 8f)]
        public int toAsk = 5;

        [ReadOnly]
        public int asked;

        /// <summary>
        /// The index in Flowers of the flower being asked for, compared in OnFlowerClick.
        /// </summary>
        private int askedShapeIndex;

        private Randomizer shapeRandom;
        private Randomizer flowerRandom;

        private TimeCalculator tCalc;

        private Transform currentShape;

        private bool canClick = true;

        private int[] indexes;

        private string currentSongName;

        private SoundClip GoodFXSoundClip;
        private SoundClip BadFXSoundClip;

        public void Start()
        {
            SoundManager.reset();

            sManager = SoundManager.getInstance();
            sManager.addSounds(Clips, "VOICE");
            GoodFXSoundClip = sManager.addSound(goodFXClip, "SFX");
            BadFXSoundClip = sManager.addSound(badFXClip, "SFX");


            // Draws shape indices without repeats and is reused in Ask to pick flower indices, so
            // the first flower's shape child count must not exceed Flowers.Length.
            shapeRandom = new Randomizer(Flowers[0].GetComponentsInChildren<ObjectSequence>()[1].children, false);
            flowerRandom = new Randomizer(Flowers[0].GetComponentsInChildren<ObjectSequence>()[0].children, true);

            relisteButton.AddComponent<MouseEventSystem>().MouseEvent += DoRelisten;

            tCalc = new TimeCalculator(distance, time);

            ShowLevel();
        }

        private void DoRelisten(GameObject target, MouseEventType type)
        {
            if (type != MouseEventType.CLICK)
                return;
            if (!canClick)
                return;
            PlaySound();
        }

        private void OnFlowerClick(GameObject target, MouseEventType type)
        {
            if (type != MouseEventType.CLICK)
                return;

            if (!canClick)
                return;
            // The clicked object is the flower-look child; two parents up is the flower itself,
            // whose index in Flowers is compared.
            GameObject FlowerAsked = target.transform.parent.parent.gameObject;

            if (System.Array.IndexOf(Flowers, FlowerAsked) == askedShapeIndex)
            {
                canClick = false;
                Debug.Log("GOOD!");
                GoodFXSoundClip.Play();

                StartCoroutine(DoBeeFlyAnim());
                RegisterAnswer(true, target);
            }
            else
            {
                if (IsUniqueBadAnswer(target))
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
                        die(GameOutcome.Loose);
                    }
                }
            }
        }

        private IEnumerator DoBeeFlyAnim()
        {
            yield return new WaitForEndOfFrame();
            // calcTime gives the flight duration from the two positions; the same value is waited
            // so the fade starts when the move ends.
            float flyTime = tCalc.calcTime(Bee.transform.position, currentShape.position);

            Vector3 scale = Bee.transform.localScale;
            // Flips the bee sprite: x scale 1 when the shape lies to its left, -1 when it lies to
            // the right.
            scale.x = currentShape.position.x < Bee.transform.position.x ? 1 : -1;
            Bee.transform.localScale = scale;

            Bee.transform.DOMove(currentShape.position, flyTime);

            yield return new WaitForSeconds(flyTime);

            // Every sprite under the answered flower fades to half-transparent white over 0.25 s,
            // marking it as done.
            SpriteRenderer[] sprites = currentShape.parent.parent.gameObject.GetComponentsInChildren<SpriteRenderer>();

            Color toColor = Color.white;
            toColor.a = 0.5f;
            foreach (SpriteRenderer curSpriteRenderer in sprites)
            {
                curSpriteRenderer.DOColor(toColor, 0.25f).SetEase(Ease.Linear);
            }

            yield return new WaitForSeconds(0.25f);

            if (asked >= toAsk)
            {
                die(GameOutcome.Win);
                Debug.Log("END GAME!");
            }
            else
            {
                Ask();
            }
        }

        private void ShowLevel()
        {
            indexes = new int[Flowers.Length];

            int index = 0;

            foreach (GameObject curFlower in Flowers)
            {
                ObjectSequence[] flowerOBSs = curFlower.GetComponentsInChildren<ObjectSequence>();

                // The look and the shape are drawn independently, so any look can carry any shape.
                flowerOBSs[0].setCurrentChildIndex(flowerRandom.getRandom(false));
                flowerOBSs[1].setCurrentChildIndex(shapeRandom.getRandom(false));

                // Listens on the visible look child; ShowLevel runs once, so each flower gets a
                // single handler.
                flowerOBSs[0].CurrentChild.gameObject.GetOrAddComponent<MouseEventSystem>().MouseEvent += OnFlowerClick;
                indexes[index] = shapeRandom.randomRule.getLastBlock();
                index++;
            }

            // Reset so Ask can draw flower indices from the full range again.
            shapeRandom.randomRule.Reset();

            Ask();
        }

        private void PlaySound()
        {
            Debug.Log(currentSongName);
            // Skipped while the same clip is still playing, so Relisten can't stack it.
            if (!sManager.IsPlaying(sManager.getLayerByName("VOICE").getSoundByName(currentSongName)))
            {
                sManager.Play(sManager.getLayerByName("VOICE").getSoundByName(currentSongName));
            }
        }

        private void Ask()
        {

            // The value drawn is read back through getLastBlock and used as the Flowers index.
            shapeRandom.getRandom(false);

            ObjectSequence[] toAskFlowerOBS = Flowers[shapeRandom.randomRule.getLastBlock()].GetComponentsInChildren<ObjectSequence>();

            Debug.Log("Asking for: " + toAskFlowerOBS[1].CurrentChild.name);

            askedShapeIndex = shapeRandom.randomRule.getLastBlock();
            currentShape = toAskFlowerOBS[1].CurrentChild.transform;

            currentSongName = toAskFlowerOBS[1].CurrentChild.name;
            // Re-opens input, which the last right answer closed.
            canClick = true;
            RegisterQuestion(false);
            asked++;
            PlaySound();
        }
    }
}
