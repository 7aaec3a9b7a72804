/*
 * Runs subtraction rounds: a generated calc fills the two term displays, crayons for the first
 * term appear with a line copy over as many as the second term, and the player keys in the result
 * and presses check. Start wires the keyboard, check button and fade screen, then DoReset and
 * ShowLevel build the first round. A right check shows the result crayons and spawns stars, and
 * their completion raises asked and either fades to the next round or ends the game. The fade's
 * VISIBLE event rebuilds the round through DoReset and ShowLevel, and its INVISIBLE event reopens
 * input. So canClick stays false from a right answer until the next round is on screen.
 */
using UnityEngine;
using EduUtils.Visual.FadeScreen;
using EduUtils.Events;
using EduUtils.GameUtil;
using EduUtils.Visual;
using MathUtil;
using Scripts.Interface;

namespace Games.Game10
{
    /// <summary>
    /// 1 - Digitar a conta correta (resultado)
    /// - Canudinhos ficam visiveis
    /// - Canudinhos NÃO ficam visiveis
    /// 
    /// Jogo 10
    /// Peça para a aluna representar a subtração com os canudinhos e digitar a conta
    /// </summary>
    public class ObjectSubstractionCalcGame : MainGameScript<int>
    {
        /// <summary>
        /// Gates the keyboard, the check button and the blinker toggle in Update.
        /// </summary>
        private bool canClick = true;
        public AudioClip goodFXClip, badFXClip;


        public Blinker _blinker;
        public GameObject line;

        public ParticleSystemCleaner starsFX;

        /// <summary>
        /// resultTerm holds the player's typed answer; 0 with its object hidden means nothing has
        /// been typed.
        /// </summary>
        public ObjectSequenceNumberDisplay firstTerm, secondTerm, resultTerm;
        /// <summary>
        /// Crayon slots indexed from zero by ShowLevel and DoCheck, so they must be at least as
        /// long as the largest first term and result the generator produces.
        /// </summary>
        public ObjectSequence[] firstCrayonsArray, resultCrayonsArray;
        public GameObject checkButton;

        
        public int toAsk;
        [ReadOnly]
        public int asked;

        //-- util
        public MathKeyboard keyboard;
        public SimpleCalcGenerator simpleCalc;
    //-- util

        public LifeHUD lifeHUD;
        /// <summary>
        /// The current round's calc, replaced on each ShowLevel.
        /// </summary>
        private SimpleCalc _calc;
        private FadeScreen FSCreen;

        private Randomizer objRandom;
        /// <summary>
        /// Line copies placed over crayons; DoReset destroys them and ShowLevel replaces the list
        /// with a new one.
        /// </summary>
        private System.Collections.Generic.List<GameObject> spawnedLines;



        #region sound
        EduUtils.Sound.SoundManager sManager;
       
        EduUtils.Sound.SoundClip GoodFXSoundClip;
        EduUtils.Sound.SoundClip BadFXSoundClip;
        #endregion

        public void Start()
        {
            EduUtils.Sound.SoundManager.reset();
            sManager = EduUtils.Sound.SoundManager.getInstance();

            GoodFXSoundClip = sManager.addSound(goodFXClip, "SFX");
            BadFXSoundClip = sManager.addSound(badFXClip, "SFX");
            
           

          
            simpleCalc.Configure();
            keyboard.MathKeyPressed += Keyboard_MathKeyPressed;

            checkButton.AddComponent<MouseEventSystem>().MouseEvent += DoCheck;


            FSCreen = FadeScreen.CreateFadeScreen(FadeState.INVISIBLE, "foreground9");
            FSCreen.FadeEvent += FSCreen_FadeEvent;

            // Variant randomizer over the crayon children; one draw per round is shared by every
            // crayon.
            objRandom = new Randomizer(firstCrayonsArray[0].children, false);

            _blinker.blink = true;


            spawnedLines = new System.Collections.Generic.List<GameObject>();
            DoReset();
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
                DoReset();
                ShowLevel();
            }
        }

        private void DoReset()
        {
            // Destroys last round's line copies; the list is swapped for a fresh one in ShowLevel,
            // so nothing is destroyed twice.
            if (spawnedLines.Count > 0)
            {

                foreach (var item in spawnedLines)
                {
                    Destroy(item.gameObject);
                }

            }


            // Hides every crayon slot so ShowLevel only has to turn on the first FirstTerm of
            // them.
            foreach (var item in firstCrayonsArray)
            {
                item.gameObject.SetActive(false);
            }
            foreach (var item in resultCrayonsArray)
            {
                item.gameObject.SetActive(false);
            }
        }

        private void DoCheck(GameObject target, MouseEventType type)
        {
            if (type == MouseEventType.MouseUp && canClick)
            {

                if (resultTerm.currentNumber == _calc.getResult())
                {
                    canClick = false;
                    GoodFXSoundClip.Play();
                    Instantiate(starsFX, Vector3.zero, transform.rotation).ParticleSystemDone += ObjectSubstractionCalcGame_ParticleSystemDone;
                    // Shows one result crayon per unit of the answer, in the round's variant; e.g.
                    // 7 - 3 = 4 lights result slots 0 to 3.
                    for (int i = 0; i < _calc.getResult(); i++)
                    {
                        resultCrayonsArray[i].gameObject.SetActive(true);
                        resultCrayonsArray[i].setCurrentChildIndex(objRandom.randomRule.getLastBlock());

                    }
                }
                else
                {


                    // A wrong answer clears the typed value and costs a life; with no lives left,
                    // input locks and die ends the game.
                    if (lifeHUD.decreaseLifes() > 0)
                    {
                        resultTerm.currentNumber = 0;
                        resultTerm.gameObject.SetActive(false);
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

        private void ObjectSubstractionCalcGame_ParticleSystemDone(ParticleSystemEvent target)
        {
            // asked counts solved rounds, so with toAsk 3 the third right answer ends the game.
            asked += 1;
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

        private void Keyboard_MathKeyPressed(MathKeyType keyType, int keyValue, GameObject key)
        {
            if (canClick)
            {
                if (keyType == MathKeyType.NUMBER)
                {
                    resultTerm.gameObject.SetActive(true);
                    // Key values are shown one higher, so a key reporting 0 enters 1.
                    resultTerm.currentNumber = keyValue + 1;
                }
                else if (keyType == MathKeyType.REMOVE)
                {
                    resultTerm.currentNumber = 0;
                    resultTerm.gameObject.SetActive(false);
                }

            }
        }
        public void Update()
        {
            if (canClick)
            {

                // The blinker shows only while no answer is typed, and stays as it is while input
                // is locked.
                _blinker.gameObject.SetActive(!resultTerm.gameObject.activeSelf);
            }
        }



        private void ShowLevel()
        {
            _calc = simpleCalc.GenerateCalc(true);
            firstTerm.currentNumber = _calc.FirstTerm;
            secondTerm.currentNumber = _calc.SecondTerm;

            resultTerm.currentNumber = 0;
            resultTerm.gameObject.SetActive(false);

            // Draws this round's variant; every crayon reads the result back through getLastBlock.
            objRandom.getRandom();
            
            spawnedLines = new System.Collections.Generic.List<GameObject>();


            for (int i = 0; i < _calc.FirstTerm; i++)
            {
                firstCrayonsArray[i].gameObject.SetActive(true);
                firstCrayonsArray[i].setCurrentChildIndex(objRandom.randomRule.getLastBlock());

                // The first SecondTerm crayons get a line copy at their position, e.g. 7 - 3 shows
                // seven crayons with lines over the first three.
                if (i < _calc.SecondTerm)
                {

                    spawnedLines.Add(Instantiate(line, firstCrayonsArray[i].transform.position, transform.rotation));
                }
            }

            Debug.Log(_calc);
        }

    }
}
