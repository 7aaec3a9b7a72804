/*
 * Runs a make-ten addition round. Ask picks one of nine pairs that sum to ten. It shows the first
 * term as the top number and as that many shapes on an upper crown or shield. The player builds
 * the second term with two arrow buttons that drive Add, and Update keeps the number of visible
 * lower shapes in step with currentElementIndex. DoCheck tests whether top plus bottom makes ten.
 * A right answer plays stars; when they end, the game is won after toAsk rounds, or else a fade
 * starts whose midpoint clears the shapes and calls Ask again. A wrong answer costs a life and
 * resets the lower half, or loses the game once no lives remain.
 */
using DG.Tweening;
using EduUtils.Common;
using EduUtils.Events;
using EduUtils.Sound;
using EduUtils.Visual;
using EduUtils.Visual.FadeScreen;
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Random = UnityEngine.Random;

namespace Games.Game4
{
    /// <summary>
    /// One addition question; Calc formats it for the log, so terms 3 and 7 give "3 + 7".
    /// </summary>
    [Serializable]
    public class CastleCalc
    {
        public int firstTerm;
        public int secondTerm;
        public string Calc
        {
            get => firstTerm.ToString() + " + " + secondTerm.ToString();
        }
        public CastleCalc(int firstTerm, int secondTerm)
        {
            this.firstTerm = firstTerm;
            this.secondTerm = secondTerm;
        }
    }
    public class CastleMathGame : Scripts.Interface.MainGameScript<GameObject>
    {
        public AudioClip goodFXClip;
        public AudioClip badFXClip;
        public ParticleSystemCleaner starsFX;

        public Transform elementPosition1;
        public Transform elementPosition2;

        public GameObject crown;
        public GameObject shield;
        public ObjectSequence[] simbols;
        public ObjectSequence character;
        public ObjectSequence topNumber;
        public ObjectSequence bottomNumber;
        public GameObject checkButton;
        public GameObject[] buttons;

        /// <summary>
        /// Number of correct answers needed to win; asked counts them in
        /// CastleMathGame_ParticleSystemDone.
        /// </summary>
        public int toAsk;
        [ReadOnly]
        public int asked;

        public CastleCalc[] allCalcs;

        public EduUtils.GameUtil.LifeHUD lifeHUD;

        private EduUtils.GameUtil.Randomizer calcRandom;
        private FadeScreen FSCreen;
        private GameObject element1;
        private GameObject element2;
        /// <summary>
        /// ObjectSequence components under the two spawned elements; rebuilt by each Ask and read
        /// every frame by Update.
        /// </summary>
        private ObjectSequence[] bottomElementsShapes;
        private ObjectSequence[] upElementsShapes;
        /// <summary>
        /// Symbol variant chosen in Ask and applied to the banners and every shape, so they all
        /// match the character.
        /// </summary>
        private int currentSimbol;

        /// <summary>
        /// Cleared while stars play, on a loss and during a fade; the INVISIBLE fade state sets it
        /// back.
        /// </summary>
        bool canClick = true;

        SoundManager sManager;
        SoundClip GoodFXSoundClip, BadFXSoundClip;
        public void Start()
        {
            SoundManager.reset();

            sManager = SoundManager.getInstance();
            GoodFXSoundClip = sManager.addSound(goodFXClip, "SFX");
            BadFXSoundClip = sManager.addSound(badFXClip, "SFX");

            foreach (GameObject button in buttons)
            {
                button.AddComponent<MouseEventSystem>().MouseEvent += OnButtonClick;
            }
            checkButton.AddComponent<MouseEventSystem>().MouseEvent += DoCheck;

            FSCreen = FadeScreen.CreateFadeScreen(FadeState.INVISIBLE, "foreground9");
            FSCreen.FadeEvent += FSCreen_FadeEvent;

            // GenerateCalcs leaves slot 0 null, so Skip(1) keeps the nine pairs 1+9 through 9+1.
            allCalcs = GenerateCalcs().Skip(1).ToArray();

            ArrayUtils.randomize(ref allCalcs);
            calcRandom = new EduUtils.GameUtil.Randomizer(allCalcs, false);

            // -1 means no lower shape is shown; the first Add raises it to 0.
            currentElementIndex = -1;
            Ask();

        }

        private void FSCreen_FadeEvent(FadeScreen target, FadeState state)
        {
            // The fade is fully gone and the new question is on screen, so input comes back.
            if (state == FadeState.INVISIBLE)
            {
                canClick = true;
                currentElementIndex = -1;
            }
            else if (state == FadeState.PARTIAL1)
            {
                // Midpoint of the fade, while the screen is covered: the old shapes are dropped
                // and the next question is laid out unseen.
                foreach (ObjectSequence obj in bottomElementsShapes)
                {
                    Destroy(obj.gameObject);
                }
                foreach (ObjectSequence obj in upElementsShapes)
                {
                    Destroy(obj.gameObject);
                }
                Ask();
            }
        }

        private void DoCheck(GameObject target, MouseEventType type)
        {
            if(type == MouseEventType.MOUSE_RELEASE && canClick)
            {
                // Child indices are zero-based, so index 2 shows 3. With a top of 3, the bottom
                // must reach index 6 (value 7) to make ten.
                uint first = topNumber.CurrentChildIndex + 1;
                int second = (int)bottomNumber.CurrentChildIndex + 1;
                int sum = 10;
                if (first + second == sum)
                {
                    canClick = false;
                    Debug.Log("GOOD!");
                    GoodFXSoundClip.Play();

                    // The next step waits for the stars to finish, through
                    // CastleMathGame_ParticleSystemDone.
                    Instantiate(starsFX, Vector3.zero, transform.rotation).ParticleSystemDone += CastleMathGame_ParticleSystemDone;
                }
                else
                {
                    // decreaseLifes returns the lives left. Above zero, the player retries with
                    // the lower number hidden and back at 1, no lower shapes, and the check button
                    // hidden until an arrow is pressed.
                    if (lifeHUD.decreaseLifes() > 0)
                    {
                        bottomNumber.setCurrentChildIndex(0);
                        bottomNumber.gameObject.SetActive(false);
                        currentElementIndex = -1;

                        foreach (ObjectSequence shape in bottomElementsShapes)
                        {
                            shape.gameObject.SetActive(false);
                        }
                        checkButton.SetActive(false);

                        BadFXSoundClip.Play();

                        Debug.Log("BAD!");
                        
                    }
                    else
                    {
                        canClick = false;
                        // No lives left: clicks stay off and the game ends as a loss.
                        die((int)GameState.LOSE);
                    }
                }
            } 
        }

        private void CastleMathGame_ParticleSystemDone(ParticleSystemEvent target)
        {
            asked++;
            // After toAsk correct answers the game is won; otherwise the fade leads back to Ask
            // through FSCreen_FadeEvent.
            if(asked >= toAsk)
            {
                die((int)GameState.WIN);
                Debug.Log("END GAME!");
            }
            else
            {
                FSCreen.FadeInOut(0.7f, 0.5f);
            }
        }
        private void Ask()
        {
            // calcRandom yields an index into allCalcs, which Start shuffled beforehand.
            CastleCalc currentCalc = allCalcs[calcRandom.getRandom()];
            // Terms are 1-based and child indices 0-based, so a term of 4 selects child 3.
            topNumber.setCurrentChildIndex(currentCalc.firstTerm - 1);
            bottomNumber.setCurrentChildIndex(0);
            bottomNumber.gameObject.SetActive(false);
            checkButton.SetActive(false);

            character.setRandomCurrentChildIndex();

            // Characters 0 and 1 take symbol 0 or 1, and the other characters take 2 or 3;
            // Random.Range on ints excludes its upper bound.
            if (character.CurrentChildIndex == 0 || character.CurrentChildIndex == 1)
            {
                currentSimbol = Random.Range(0, 2);
            }
            else
            {
                currentSimbol = Random.Range(2, 4);
            }

            foreach (ObjectSequence obj in simbols)
            {
                obj.setCurrentChildIndex(currentSimbol);
            }

            // Character 2 gets shields and the others get crowns; both copies come from the same
            // prefab.
            GameObject elements = character.CurrentChildIndex == 2 ? shield : crown;                    
            if(element1)
            Destroy(element1.gameObject);
            if(element2)
            Destroy(element2.gameObject);
            
            element1 = Instantiate(elements);
            element2 = Instantiate(elements);

            element1.transform.position = elementPosition1.position;
            element2.transform.position = elementPosition2.position;

            // Passing true makes GetComponentsInChildren also find shapes that are inactive.
            upElementsShapes = element1.transform.GetComponentsInChildren<ObjectSequence>(true);
            bottomElementsShapes = element2.transform.GetComponentsInChildren<ObjectSequence>(true);

            foreach(var shape in bottomElementsShapes)
            {
                shape.gameObject.SetActive(false);
                shape.setCurrentChildIndex(currentSimbol);
            }

            foreach (var shape in upElementsShapes)
            {
                shape.gameObject.SetActive(false);
                shape.setCurrentChildIndex(currentSimbol);
            }
            // Only the first firstTerm upper shapes are shown, so a term of 9 needs the prefab to
            // hold at least nine shapes.
            for (int i = 0; i < currentCalc.firstTerm; i++)
            {
                upElementsShapes[i].gameObject.SetActive(true);
            }
            Debug.Log(currentCalc.Calc);
        }

        private CastleCalc[] GenerateCalcs()
        {
            // Index i holds i + (10 - i) for i from 1 to 9; index 0 stays null.
            int sum = 10;
            CastleCalc[] calc = new CastleCalc[sum];
            for (int i = 1; i < calc.Length; i++)
            {
                int firstTerm = i;
                int secondTerm = sum - i;
                calc[i] = new CastleCalc(firstTerm, secondTerm);
            }
            return calc;
        }
        public void Update()
        {
            // buttons[0] counts up and shows only while the bottom index is below 8 (value 9);
            // buttons[1] counts down and shows only above 0. Both are hidden while input is off.
            buttons[0].SetActive(bottomNumber.CurrentChildIndex < 8 && canClick);
            buttons[1].SetActive(bottomNumber.CurrentChildIndex > 0 && canClick);

            if (canClick == true)
                if (bottomElementsShapes.Length > 0)
                {
                    // Shape i shows when i is at most currentElementIndex, so an index of 2 shows
                    // three shapes.
                    for (int i = 0; i < bottomElementsShapes.Length; i++)
                    {
                        bottomElementsShapes[i].gameObject.SetActive(i <= currentElementIndex);
                    }
                }
        }
        private void OnButtonClick(GameObject target, MouseEventType type)
        {
            if(type == MouseEventType.MOUSE_RELEASE && canClick)
            {
                // Button 0 adds one and any other button subtracts one; any press reveals the
                // check button.
                int i = Array.IndexOf(buttons, target);
                checkButton.SetActive(true);
                Add(i == 0 ? 1 : -1);
            }
        }
        /// <summary>
        /// Highest lower-shape index to show, kept in step with the bottom number by Add; -1 shows
        /// none.
        /// </summary>
        [SerializeField]
        private int currentElementIndex = -1;
        /// <summary>
        /// The first press after a reset only reveals the bottom number at value 1 and shows one
        /// lower shape, whichever side was pressed. Later presses shift both the number and the
        /// shape count by side, clamped at 0. For example, index 3 with side -1 becomes index 2
        /// (value 3) and shows three shapes.
        /// </summary>
        public void Add(int side)
        {
            if (!bottomNumber.gameObject.activeSelf)
            {
                bottomNumber.gameObject.SetActive(true);
                currentElementIndex++;
                
            }
            else
            {
                int index = (int)bottomNumber.CurrentChildIndex;
                index += side;
                if (index < 0)
                    index = 0;
                if (index >= bottomNumber.children.Length - 1)
                    index = bottomNumber.children.Length - 1;
                bottomNumber.setCurrentChildIndex(index);
                currentElementIndex+= side;
                if (currentElementIndex < 0)
                    currentElementIndex = 0;

            }            
        }
    }
}
