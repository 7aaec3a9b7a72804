/*
 * Runs a calculation round. SimpleCalcGenerator supplies a calculation whose two terms appear both
 * as numbers and as rows of crayons. The player types the result on a MathKeyboard and presses the
 * check button. The result display starts hidden with the right answer already stored in it;
 * typing a digit shows it with a new value, delete hides it again, and the blinker marks the empty
 * slot while it is hidden. A correct check shows the result crayons and a star effect whose end
 * counts the question, then either ends the game or starts a fade that redraws the next question
 * under cover.
 */
using Scripts.Interface;
using EduUtils.GameUtil;
using UnityEngine;
using EduUtils;
using MathUtil;
using EduUtils.Events;
using EduUtils.Sound;
using EduUtils.Visual;
using EduUtils.Visual.FadeScreen;

namespace Games.Game8
{
    public class CrayonsCalcGame : MainGameScript<GameObject>
    {
        public AudioClip goodFXClip;
        public AudioClip badFXClip;
        /// <summary>
        /// Shown by Update only while the result display is hidden and input is allowed.
        /// </summary>
        public Blinker _blinker;

        public ParticleSystemCleaner starsFX;

        public ObjectSequenceNumberDisplay firstTerm;
        public ObjectSequenceNumberDisplay secondTerm;
        public ObjectSequenceNumberDisplay resultTerm;

        public ObjectSequence[] firstCrayonsArray;
        public ObjectSequence[] secondCrayonsArray;
        public ObjectSequence[] resultCrayonsArray;

        public GameObject checkButton;

        public int toAsk;
        [ReadOnly]
        public int asked;

        public MathKeyboard keyboard;
        public SimpleCalcGenerator simpleCalc;
        /// <summary>
        /// The current calculation, replaced by each ShowLevel and read by DoCheck for the expected
        /// result.
        /// </summary>
        SimpleCalc _calc;
        public LifeHUD lifeHUD;

        private FadeScreen FSCreen;
        /// <summary>
        /// ShowLevel draws from it once per question, and Show applies randomRule.getLastBlock() to
        /// every crayon, so all crayons in a question share one child index.
        /// </summary>
        private Randomizer objRandom;
        SoundManager sManager;
        SoundClip GoodFXSoundClip;
        SoundClip BadFXSoundClip;

        private bool canClick = true;

        public void Start()
        {
            SoundManager.reset();

            sManager = SoundManager.getInstance();
            GoodFXSoundClip = sManager.addSound(goodFXClip, "SFX");
            BadFXSoundClip = sManager.addSound(badFXClip, "SFX");

            simpleCalc.Configure();

            keyboard.MathKeyPressed += Keyboard_MathKeyPressed;

            checkButton.AddComponent<MouseEventSystem>().MouseEvent += DoCheck;

            FSCreen = FadeScreen.CreateFadeScreen(FadeState.INVISIBLE, "foreground9");
            FSCreen.FadeEvent += FSCreen_FadeEvent;

            objRandom = new Randomizer(firstCrayonsArray[0].children);

            _blinker.blink = true;

            // All crayon rows start hidden; ShowLevel then shows only as many as each term needs.
            Show(firstCrayonsArray, -1, true);
            Show(secondCrayonsArray, -1, true);
            Show(resultCrayonsArray, -1, true);

            ShowLevel();
        }

        private void FSCreen_FadeEvent(FadeScreen target, FadeState state)
        {
            if (state == FadeState.INVISIBLE)
            {
                canClick = true;
            }
            else if (state == FadeState.VISIBLE)
            {
                Show(firstCrayonsArray, -1, true);
                Show(secondCrayonsArray, -1, true);
                Show(resultCrayonsArray, -1, true);

                ShowLevel();
            }
        }

        void DoCheck(GameObject target, MouseEventType type)
        {
            if (type == MouseEventType.MOUSE_DOWN)
            {
                if (canClick)
                {
                    // Both the value and the visibility must match: the hidden display still holds
                    // the answer set in ShowLevel, so the activeSelf test keeps an untouched slot
                    // from passing.
                    if (resultTerm.currentNumber == _calc.getResult() && resultTerm.gameObject.activeSelf)
                    {
                        canClick = false;
                        Debug.Log("GOOD!");
                        GoodFXSoundClip.Play();

                        Instantiate(starsFX, Vector3.zero, transform.rotation).ParticleSystemDone += CrayonsCalcGame_ParticleSystemDone;

                        Show(resultCrayonsArray, _calc.getResult());
                    }
                    else
                    {
                        // A check while the display is hidden does nothing and costs no life.
                        if (resultTerm.gameObject.activeSelf)
                        {
                            if (lifeHUD.decreaseLifes() > 0)
                            {
                                // A wrong answer clears and hides the display so the player types
                                // again.
                                resultTerm.currentNumber = 0;
                                resultTerm.gameObject.SetActive(false);

                                Debug.Log("BAD!");
                                BadFXSoundClip.Play();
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
        }

        private void CrayonsCalcGame_ParticleSystemDone(ParticleSystemEvent target)
        {
            asked++;
            if(asked >= toAsk)
            {
                die(1);
                Debug.Log("END GAME!");
            }
            else
            {
                FSCreen.FadeInOut(0.7f, 0.5f);
            }
        }

        void Keyboard_MathKeyPressed(MathKeyType keyType, int keyValue, GameObject key)
        {
            if (canClick)
            {
                if (keyType == MathKeyType.NUMBER)
                {
                    resultTerm.gameObject.SetActive(true);
                    // Shows keyValue plus one, e.g. a key with value 4 displays 5.
                    resultTerm.currentNumber = keyValue + 1;
                }
                else if (keyType == MathKeyType.DELETE)
                {
                    resultTerm.currentNumber = 0;
                    resultTerm.gameObject.SetActive(false);
                }
            }
        }

        /// <summary>
        /// Runs every frame; while canClick is false the blinker keeps its last state.
        /// </summary>
        public void Update()
        {
            if (canClick)
            {
                _blinker.gameObject.SetActive(!resultTerm.gameObject.activeSelf);
            }
        }

        void ShowLevel()
        {
            _calc = simpleCalc.GenerateCalc(true);
            firstTerm.currentNumber = _calc.FirstTerm;
            secondTerm.currentNumber = _calc.SecondTerm;
            // Stores the answer in the hidden display; DoCheck's activeSelf test keeps it from
            // counting until the player types.
            resultTerm.currentNumber = _calc.getResult();
            resultTerm.gameObject.SetActive(false);

            // The drawn value is not kept here; Show uses randomRule.getLastBlock() for the crayon
            // look.
            objRandom.getRandom(false);

            Show(firstCrayonsArray, _calc.FirstTerm);
            Show(secondCrayonsArray, _calc.SecondTerm);

            Debug.Log(_calc);
        }

        /// <summary>
        /// With hideAll it hides every entry and ignores count. Otherwise it activates the first
        /// count entries without hiding the rest, so count must not exceed the array length and
        /// rows must be hidden beforehand, as Start and the fade do.
        /// </summary>
        void Show(ObjectSequence[] refArray, int count, bool hideAll = false)
        {
            if (hideAll)
            {
                for (int i = 0; i < refArray.Length; i++)
                {
                    refArray[i].gameObject.SetActive(false);
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    refArray[i].gameObject.SetActive(true);
                    refArray[i].setCurrentChildIndex(objRandom.randomRule.getLastBlock());
                }
            }
        }
    }
}
