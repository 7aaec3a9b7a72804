/*
 * Runs balance rounds: each round picks a question type, loads the left pan and sets the right
 * counter. The player moves glasses from a tray onto the right pan until the check button, visible
 * only while the balance reports canCheck, accepts the balance. A right check records rightMass,
 * locks both this class and the balance, and spawns stars whose completion advances asked and
 * fades to the next round. The fade's VISIBLE event refills the tray, resets the balance and asks
 * again, while INVISIBLE reopens input on both. Tray and pan stay in step: a tray tap hides that
 * glass and adds one to the pan, and a pan tap hides a pan glass and shows a tray glass again
 * through OnGlassReturn.
 */
using EduUtils.Visual.FadeScreen;
using UnityEngine;

using EduUtils.Events;
using EduUtils.GameUtil;
using Scripts.Interface;
using EduUtils.Visual;
using Games.Game12;

namespace Games.Game12
{

    public class BalanceGlassCountGame : MainGameScript<int>
    {
        private bool canClick = true;
        public AudioClip goodFXClip, badFXClip;
        public QuestionType questionType = QuestionType.ANGLE_LEFT;
        

        public ParticleSystemCleaner starsFX;
        public GameObject checkButton;
        
        public Balance balance;
        public GameObject[] glasses;


        public int toAsk;

        [ReadOnly]
        public int asked;

        public LifeHUD lifeHUD;


        #region random

        private Randomizer balanceGlassCountRandom;

        #endregion
        private FadeScreen FSCreen;
        private EduUtils.GameUtil.Randomizer questionRandom;
        #region util




        #region sound

        EduUtils.Sound.SoundManager sManager;
       
        EduUtils.Sound.SoundClip GoodFXSoundClip;
        EduUtils.Sound.SoundClip BadFXSoundClip;
        #endregion


        #endregion



        public void Start()
        {
            EduUtils.Sound.SoundManager.reset();
            sManager = EduUtils.Sound.SoundManager.getInstance();

            GoodFXSoundClip = sManager.addSound(goodFXClip, "SFX");
            BadFXSoundClip = sManager.addSound(badFXClip, "SFX");
            
            // Its rule is only reset when exhausted in Ask; no value is drawn from it in this
            // class.
            balanceGlassCountRandom = new Randomizer(4, balance.leftGlasses.Length, false);

            foreach (var item in glasses)
            {
                item.AddComponent<MouseEventSystem>().MouseEvent += OnGlassClick;
            }
            FSCreen = FadeScreen.CreateFadeScreen(FadeState.INVISIBLE, "foreground9");
            FSCreen.FadeEvent += FSCreen_FadeEvent;


            balance.OnGlassReturn += Balance_OnGlassReturn;

            checkButton.AddComponent<MouseEventSystem>().MouseEvent += DoCheck;

            // Each draw is cast straight to QuestionType in Ask.
            questionRandom = new EduUtils.GameUtil.Randomizer(0, 2, true);
            Ask();
        }



        public void Update()
        {
            // Runs every frame, so the button appears and hides as glasses are moved.
            checkButton.SetActive(balance.canCheck);
        }

        private void FSCreen_FadeEvent(FadeScreen target, FadeState state)
        {
            if (state == FadeState.INVISIBLE)
            {
                canClick = true;
                balance.canClick = true;
            }
            else if (state == FadeState.VISIBLE)
            {

                // Refills the tray before ResetBalance empties the pan, so the tray starts full.
                foreach (var item in glasses)
                {
                    item.SetActive(true);
                }
                balance.ResetBalance();

                Ask();
            }

        }

        public void Ask()
        {
            // RegisterQuestion comes before the round is set up.
            RegisterQuestion();


            if (!balanceGlassCountRandom.randomRule.hasNumbersLeft())
            {
                balanceGlassCountRandom.randomRule.Reset();
            }

            questionType = (QuestionType)questionRandom.getRandom();

            // One count serves both the left-angle and equilibrium cases.
            int count = new Randomizer(4, 6, false).getRandom();

            switch (questionType)
            {

                case QuestionType.ANGLE_LEFT:
                    balance.SetLeftGlassesCount(count);
                    balance.SetRightGlassesCount(0);
                    break;
                case QuestionType.ANGLE_RIGHT:

                    // Right-angle rounds set the right counter to 6 while the left gets its own
                    // draw; SetRightGlassesCount shows no glasses.
                    int leftG = new Randomizer(4, 5, false).getRandom();
                    int rightG = 6;
                    balance.SetLeftGlassesCount(leftG);
                    balance.SetRightGlassesCount(rightG);

                    break;
                case QuestionType.EQUILIBRIUM:

                    balance.SetLeftGlassesCount(count);
                    balance.SetRightGlassesCount(count);

                    break;
                default:
                    break;
            }
            // Without this the balance keeps judging and tilting by the previous round's type.
            balance.Configure(questionType);
        }



        private void DoCheck(GameObject target, MouseEventType type)
        {
            if (type == MouseEventType.MouseUp && canClick)
            {
                if (balance.balanced)
                {
                    RegisterAnswer(true, balance.rightMass);

                    Debug.Log("GOOD");
                    GoodFXSoundClip.Play();
                    balance.canClick = false;
                    canClick = false;
                    Instantiate(starsFX, Vector3.zero, transform.rotation).ParticleSystemDone += BalanceGlassCountGame_ParticleSystemDone;
                }
                else
                {
                    // A wrong check costs a life only when IsUniqueBadAnswer accepts this
                    // rightMass; otherwise nothing happens.
                    if (IsUniqueBadAnswer(balance.rightMass))
                    {

                        if (lifeHUD.decreaseLifes() > 0)
                        {
                            RegisterAnswer(false, balance.rightMass);
                            BadFXSoundClip.Play();

                            Debug.Log("BAD!");
                        }
                        else
                        {
                            canClick = false;
                            die();
                      
                        }
                    }
                }
            }


        }

        private void BalanceGlassCountGame_ParticleSystemDone(ParticleSystemEvent target)
        {

            // asked counts solved rounds, so with toAsk 3 the third success ends the game.
            asked++;
            if (asked < toAsk)
            {
                FSCreen.FadeInOut(0.7f, 0.5f);
            }
            else
            {
                die(true);
                Debug.Log("END GAME!");
            }
        }

        private void Balance_OnGlassReturn()
        {
            // Each pan glass came from a hidden tray glass, so a hidden one exists to bring back.
            findInactiveGlass().SetActive(true);
        }
        private GameObject findInactiveGlass()
        {
            foreach (var item in glasses)
            {

                if (!item.activeSelf)
                {
                    return item;
                }


            }
            return null;
        }
        private void OnGlassClick(GameObject target, MouseEventType type)
        {
            if (type == MouseEventType.MouseUp && canClick)
            {
                balance.AddRightGlass();
                // The tray glass hides as its pan copy appears.
                target.SetActive(false);
            }
        }

    }


}
