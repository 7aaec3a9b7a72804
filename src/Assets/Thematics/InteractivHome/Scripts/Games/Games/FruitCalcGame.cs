/*
 * Runs a fruit arithmetic quiz. Each round shows one calc from fruitCalcs, fills the answer
 * buttons with its result plus nearby numbers, and judges the button the player presses. A right
 * answer locks input, reveals the result fruits and starts a star effect. When that effect ends,
 * the game either finishes after toAsk rounds or starts a fade. The fade's VISIBLE event builds
 * the next round behind the cover through LoadLevel, and its INVISIBLE event unlocks clicks, so
 * canClick stays false for the whole transition. Wrong answers cost a life through lifeHUD, and
 * losing the last one ends the game.
 */
using Scripts.Interface;
using EduUtils.GameUtil;
using EduUtils.Visual;
using EduUtils.Visual.FadeScreen;
using EduUtils.Events;
using MathUtil;
using UnityEngine;
using EduUtils.Sound;
using EduUtils.Common;
using DG.Tweening;
using System.Collections.Generic;

namespace Games.Game13
{

    public class FruitCalcGame : MainGameScript<ObjectSequence>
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
        public Blinker blinker;
        /// <summary>
        /// The number a button shows is its CurrentChildIndex, which is compared directly with the
        /// calc result, so child i of each button must picture the number i.
        /// </summary>
        public ObjectSequence[] AnswerButtons;
        // our two calcs (addition, substraction)
        public FruitCalc[] fruitCalcs;
        #endregion

        #region random
        /// <summary>
        /// Its results are used directly as indexes into fruitCalcs in LoadLevel.
        /// </summary>
        private Randomizer calcRandom;
        /// <summary>
        /// Cleared on a correct answer or on game over, and set again only when the fade screen
        /// becomes invisible, so presses during the star effect and the fade are ignored.
        /// </summary>
        bool canClick = true;
        private FruitCalc currentCalc;
        private FadeScreen FSCreen;
        #endregion

        #region sound
        SoundManager sManager;
        SoundClip GoodFXSoundClip;
        SoundClip BadFXSoundClip;
        #endregion

        // Use this for initialization
        public void Start()
        {
            SoundManager.reset();
            sManager = SoundManager.getInstance();
            GoodFXSoundClip = sManager.addSound(goodFXClip, "SFX");
            BadFXSoundClip = sManager.addSound(badFXClip, "SFX");
            //randomizer to show a cacl (addition-subtraction)
            calcRandom = new Randomizer(0, 1, true);
            foreach (ObjectSequence obj in AnswerButtons)
            {
                obj.gameObject.AddComponent<SequenceMouseEvent>().MouseEvent += OnAnswerButtonClick;
            }
            // The fade screen starts invisible, so the first round built by LoadLevel below is
            // playable without waiting for any fade event.
            FSCreen = FadeScreen.CreateFadeScreen(FadeState.INVISIBLE, "foreground9");
            FSCreen.FadeEvent += FSCreen_FadeEvent;
            LoadLevel();
        }

        private void FSCreen_FadeEvent(FadeScreen target, FadeState state)
        {
            //выхожу экран невидимым - могу кликать
            if (state == FadeState.INVISIBLE)
            {
                canClick = true;
                // The blinker was hidden on the correct answer and comes back with the new round.
                blinker.gameObject.SetActive(true);
            }
            else if (state == FadeState.VISIBLE)
            {
                // reset every resetable object
                foreach (ObjectResetter or in GameObject.FindObjectsOfType<ObjectResetter>())
                {
                    or.DoReset();
                }
                // Reached only while the screen is fully covered, so the player never sees the
                // calcs being swapped.
                LoadLevel();
            }
        }
        /// <summary>
        /// когда у вас есть ответ 
        /// </summary>
        /// <param name="target"></param>
        /// <param name="type"></param>
        private void OnAnswerButtonClick(ObjectSequence target, MouseEventType type)
        {
            if (type == MouseEventType.MOUSE_DOWN && canClick)
            {
                //запоминаем тот ответ который он написал 2 + 3 = 5 запоняем 5
                currentCalc.resultTerm.gameObject.SetActive(true);
                // The result slot shows whatever number the pressed button carries, right or
                // wrong; a wrong pick hides it again below.
                currentCalc.resultTerm.CurrentChildIndex = target.CurrentChildIndex;
                //проверяем правильно записан ли ответ
                if (target.CurrentChildIndex == currentCalc.calc.getResult())
                {
                    // Locking here keeps a second press from scoring twice before the star effect
                    // finishes.
                    canClick = false;

                    //Играет анимация частици
                    GameObject.Instantiate(starsFX, Vector3.zero, transform.rotation).ParticleSystemDone += FruitCalcGame_ParticleSystemDone;
                    Debug.Log("GOOD!");
                    currentCalc.ShowResult();
                    GoodFXSoundClip.Play();
                    blinker.gameObject.SetActive(false);
                    //смещаем другие яблоки в низ (покаывают тчо это плохие ответы)
                    foreach (ObjectSequence obj in AnswerButtons)
                    {
                        //колмы не равно значению таргету то смещаем у низ
                        if (obj != target)
                        {
                            // Every other button drops to y = -7 in a quarter second, leaving the
                            // chosen one in place.
                            obj.transform.DOMoveY(-7, 0.25f).SetEase(Ease.InOutBack);
                        }
                    }
                    RegisterAnswer(true, target);
                }
                else if (IsUniqueBadAnswer(target))
                {
                    //неправильный ответ 
                    //wrong answer
                    if (lifeHUD.decreaseLifes() > 0)
                    {
                        // Only a wrong press that still leaves at least one life is recorded; the
                        // press that takes the last life goes straight to die(0).
                        RegisterAnswer(false, target);
                        BadFXSoundClip.Play();

                        // Hiding the result slot undoes the guess shown at the top of this method,
                        // and the wrong button is dropped to y = -7.
                        currentCalc.resultTerm.gameObject.SetActive(false);
                        //intanimate the target
                        target.transform.DOMoveY(-7, 0.25f).SetEase(Ease.InOutBack);
                        Debug.Log("BAD!");
                    }
                    else
                    {
                        //game over
                        canClick = false;
                        die(0);
                    }
                }
            }
        }

        //как будет частих ответ то что показать
        private void FruitCalcGame_ParticleSystemDone(ParticleSystemEvent target)
        {
            // записываем какой вопрос был по порядку сейчас - выриабельное колличество вопросов заданые 
            asked++;

            // asked counts finished rounds: with toAsk at 5, the fifth finished star effect calls
            // die(1) instead of fading to a new round.
            if (asked >= toAsk)
            {
                
                Debug.Log("END GAME!");
                   die(1);
                return;
                
            }
            //закрывается и отлписывается и скрывается 
            FSCreen.FadeInOut(0.7f, 0.5f);
        }

        /// <summary>
        /// нужно два оператора
        /// </summary>
        public void LoadLevel()
        {
            RegisterQuestion(false);
            // скрывам все орператор
            foreach (FruitCalc fc in fruitCalcs)
            {
                // All calcs are hidden first, so only the one picked next is visible.
                fc.Hide();
            }
            //selecte calc to show
            currentCalc = fruitCalcs[calcRandom.getRandom()];
            // ShowCalc generates a new calc, so currentCalc.calc may be read only after this call,
            // as the answer list below does.
            currentCalc.ShowCalc();

            //get answer and getback close numbers 
            List<int> all = SimpleCalcGenerator.GenerateCloseNumbers(currentCalc.calc.getResult(), new NumberRange(1, 9), 2);
            //добавляем ответ которыйы улже есть 
            all.Add(currentCalc.calc.getResult());
            //random place
            ArrayUtils.randomizeList(ref all);

            //set correct image
            // указываем нужное число запоняем кнопки от какого числа
            int index = 0;
            // The shuffled list is spread over the buttons in order, so it must hold at least as
            // many numbers as there are buttons, or all[index] throws. If the generator returns
            // two close numbers, the list has three entries, one of which is the result.
            foreach (ObjectSequence obj in AnswerButtons)
            {
                obj.setCurrentChildIndex(all[index]);
                index++;
            }
        }
    }
    /// <summary>
    /// абстрактный показ суммы и все загадки 
    /// </summary>
    public abstract class FruitCalc : MonoBehaviour
    {
        //сумма: первй второй результат + показ знака 
        public ObjectSequence firstTerm;
        public ObjectSequence secondTerm;
        /// <summary>
        /// Also used as the slot where the player's pick is shown; the game toggles it and sets its
        /// index directly.
        /// </summary>
        public ObjectSequence resultTerm;
        /// <summary>
        /// AdditionCalc turns on entry 0 and SubstractionCalc entry 1, so the array needs at least
        /// two entries.
        /// </summary>
        public GameObject[] operators;
        // Random calc generator
        public SimpleCalcGenerator calcGenerator;
        /// <summary>
        /// Set by ShowCalc; FruitCalcGame reads its result to fill and check the answer buttons.
        /// </summary>
        public SimpleCalc calc;
        //показать нам
        public abstract void ShowCalc();
        public abstract void ShowResult();
        public abstract void Hide();

    }
    /// <summary>
    /// additions operator
    /// </summary>
    public class AdditionCalc : FruitCalc
    {
        [Header("Addition calc references")]
        public ObjectSequence[] leftTermFruits;
        public ObjectSequence[] rightTermFruits;
        public ObjectSequence[] resultFruits;
        public GameObject plus;
        /// <summary>
        /// A random fruit picture chosen in ShowCalc and reused by ShowResult, so the sum's fruits
        /// match the terms' fruits.
        /// </summary>
        private int fruitIndex;

        /// <summary>
        /// Deactivates every fruit slot and the plus sign, so the next ShowCalc only needs to turn
        /// on as many slots as the new terms need.
        /// </summary>
        public override void Hide()
        {
            foreach (ObjectSequence obj in leftTermFruits)
            {
                obj.gameObject.SetActive(false);
            }
            foreach (ObjectSequence obj in rightTermFruits)
            {
                obj.gameObject.SetActive(false);
            }
            foreach (ObjectSequence obj in resultFruits)
            {
                obj.gameObject.SetActive(false);
            }

            plus.SetActive(false);

        }

        /// <summary>
        /// Show nou instance of calc
        /// </summary>
        public override void ShowCalc()
        {
            //configure new calc
            calcGenerator.Configure();
            //getback calc instance 
            calc = calcGenerator.GenerateCalc(true);

            // Term digits are set by child index, so child n of each sequence must show the number
            // n.
            firstTerm.setCurrentChildIndex(calc.FirstTerm);
            secondTerm.setCurrentChildIndex(calc.SecondTerm);
            resultTerm.setCurrentChildIndex(calc.getResult());
            // The result digit is prepared but stays hidden until the player answers.
            resultTerm.gameObject.SetActive(false);
            // показать фрукты
            fruitIndex = (new Randomizer(leftTermFruits[0].children)).getRandom();
            // Slots 0 to FirstTerm-1 are shown. For 2 + 3, left slots 0 and 1 and right slots 0, 1
            // and 2 appear, all with the same fruit, so every fruit sequence must share the child
            // order of leftTermFruits[0].
            for (int i = 0; i < calc.FirstTerm; i++)
            {
                //Активктаг объекты
                leftTermFruits[i].gameObject.SetActive(true);
                leftTermFruits[i].setCurrentChildIndex(fruitIndex);
            }

            for (int i = 0; i < calc.SecondTerm; i++)
            {
                //Активктаг объекты
                rightTermFruits[i].gameObject.SetActive(true);
                rightTermFruits[i].setCurrentChildIndex(fruitIndex);
            }

            operators[0].SetActive(true);
            plus.SetActive(true);

            Debug.Log(calc);
        }

        public override void ShowResult()
        {
            // Shows getResult() result fruits in the chosen picture, five for 2 + 3, so
            // resultFruits must be at least as long as the largest result.
            for (int x = 0; x < calc.getResult(); x++)
            {
                //using to show result fruit
                resultFruits[x].setCurrentChildIndex(fruitIndex);
                resultFruits[x].gameObject.SetActive(true);
            }
        }
    }

    /// <summary>
    /// SubstractionCalc operator 
    /// </summary>
    public class SubstractionCalc : FruitCalc
    {
        [Header("Substraction calc references")]
        public ObjectSequence[] fruits;
        public ObjectSequence[] resultFruits;
        private int fruitIndex;

        public override void Hide()
        {
            foreach (ObjectSequence obj in fruits)
            {
                obj.gameObject.SetActive(false);
            }
            // Both operator objects are switched off along with the fruits.
            foreach (GameObject obj in operators)
            {
                obj.SetActive(false);
            }
            foreach (ObjectSequence obj in resultFruits)
            {
                obj.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Show nou instance of calc
        /// </summary>
        public override void ShowCalc()
        {
            //configure new calc
            calcGenerator.Configure();
            //getback calc instance 
            calc = calcGenerator.GenerateCalc(true);

            firstTerm.setCurrentChildIndex(calc.FirstTerm);
            secondTerm.setCurrentChildIndex(calc.SecondTerm);
            resultTerm.setCurrentChildIndex(calc.getResult());
            resultTerm.gameObject.SetActive(false);
            // показать фрукты
            fruitIndex = (new Randomizer(fruits[0].children)).getRandom();
            // All FirstTerm fruits are drawn in one row, and those from index getResult() on get a
            // marker. With a first term of 7 and a result of 4, slots 0 to 6 are shown and slots
            // 4, 5 and 6 are marked.
            for (int i = 0; i < calc.FirstTerm; i++)
            {
                //Активктаг объекты
                fruits[i].gameObject.SetActive(true);
                fruits[i].setCurrentChildIndex(fruitIndex);
                // The marker is child 0 of the current fruit picture. It is set in both branches
                // because fruit objects are reused between rounds and Hide only deactivates the
                // slot, which leaves this child's old state in place.
                if (i >= calc.getResult())
                {
                    // показываем пузыри
                    fruits[i].CurrentChild.transform.GetChild(0).gameObject.SetActive(true);
                }
                else
                {
                    //скрываем пузыри
                    fruits[i].CurrentChild.transform.GetChild(0).gameObject.SetActive(false);
                }
            }
            // Only the subtraction sign is turned on.
            operators[1].SetActive(true);

            Debug.Log(calc);
        }

        //когда показали резолт
        public override void ShowResult()
        {
            // Shows the remainder, getResult() fruits, in the same picture as the row above.
            for (int x = 0; x < calc.getResult(); x++)
            {
                //using to show result fruit
                resultFruits[x].setCurrentChildIndex(fruitIndex);
                resultFruits[x].gameObject.SetActive(true);
            }
        }
    }
}
