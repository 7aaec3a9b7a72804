/*
 * Runs a pattern-completion round. A short chain of shapes is generated, where each shape is a
 * type plus a subtype, and it is repeated along the logicShapes row. One slot from the later part
 * of the row is hidden behind a question mark. The player picks among answerShapes that all share
 * the hidden shape's type and differ only in subtype. A correct pick plays a star effect whose
 * completion counts the question and then either ends the game or starts a fade; the fade's fully
 * covered state builds the next chain and its uncovered state re-enables clicks. Wrong picks cost
 * a life and briefly switch the robo frame.
 */
using Scripts.Interface;
using EduUtils.Common;
using EduUtils.Events;
using EduUtils.GameUtil;
using EduUtils.Sound;
using System.Collections.Generic;
using EduUtils.Visual;
using EduUtils.Visual.FadeScreen;
using EduUtils.Visual.GFX;
using UnityEngine;

namespace Games.Game6
{
    public class LogicShapeGame : MainGameScript<ObjectSequence>
    {
        /// <summary>
        /// Chain length for the first two questions; later questions use maxChainLength.
        /// </summary>
        private const int minChainLength = 2;
        private const int maxChainLength = 3;

        public AudioClip goodFXClip;
        public AudioClip badFXClip;
        public ParticleSystemCleaner starsFX;

        public ObjectSequence[] logicShapes;
        public ObjectSequence robo;
        public GameObject qMark;
        public ObjectSequence[] answerShapes;

        /// <summary>
        /// Gates answer clicks; it is cleared on a correct answer or on losing the last life, and
        /// set again only when the fade becomes invisible.
        /// </summary>
        private bool canClick = true;
        private Randomizer shapeRandom;
        private FadeScreen FSCreen;

        /// <summary>
        /// Ids of every chain already shown, in the comma-joined form built by GenerateChain, so no
        /// chain repeats within a game.
        /// </summary>
        private List<string> askedChains = new List<string>();
        /// <summary>
        /// One Randomizer per shape type, indexed by that type's child index in logicShapes[0],
        /// each drawing subtypes for its type.
        /// </summary>
        private List<Randomizer> shapeSubtypeRandom = new List<Randomizer>();

        private SoundManager sManager;
        private SoundClip goodFXSoundClip;
        private SoundClip badFXSoundClip;

        /// <summary>
        /// The logicShapes slot hidden in the current question; answers are checked against its
        /// type and subtype.
        /// </summary>
        private ObjectSequence askedShape;

        public int toAsk;
        [ReadOnly]
        public int asked;
        public LifeHUD lifeHUD; 
          
        /// <summary>
        /// Shape types and subtypes are read from logicShapes[0] only, and DrawChain applies those
        /// indices to every slot, so every slot must share that layout.
        /// </summary>
        private void Start()
        {
            SoundManager.reset();

            sManager = SoundManager.getInstance();
            goodFXSoundClip = sManager.addSound(goodFXClip, "SFX");
            badFXSoundClip = sManager.addSound(badFXClip, "SFX");

            FSCreen = FadeScreen.CreateFadeScreen(FadeState.INVISIBLE, "foreground9");
            FSCreen.FadeEvent += FSCreen_FadeEvent;

            shapeRandom = new Randomizer(logicShapes[0].children, true);
            for (int i = 0; i < logicShapes[0].children.Length; i++)
            {
                shapeSubtypeRandom.Add(new Randomizer(logicShapes[0].GetSavedComponentAt<ObjectSequence>(i).children));
            }

            foreach (ObjectSequence s in answerShapes)
            {
                s.gameObject.AddComponent<SequenceMouseEvent>().MouseEvent += OnAnswerShapeClick;
            }

            AskChain();
        }

        /// <summary>
        /// VISIBLE means the screen is fully covered, so the robo and the next chain are swapped in
        /// unseen; INVISIBLE marks the end of the fade, when input is allowed again.
        /// </summary>
        private void FSCreen_FadeEvent(FadeScreen target, FadeState state)
        {
            if (state == FadeState.INVISIBLE)
            {
                canClick = true;
            }
            else if (state == FadeState.VISIBLE)
            {
                ResetRobo();
                AskChain();
            }
        }

        private void OnAnswerShapeClick(ObjectSequence target, MouseEventType type)
        {
            if (type == MouseEventType.MOUSE_DOWN)
            {
                if (canClick)
                {
                    // The nested ObjectSequence under the current child holds the subtype; both
                    // the type index and this subtype index must match for a correct answer.
                    uint askShapeSubtype = askedShape.GetCurrentSavedComponent<ObjectSequence>().CurrentChildIndex;
                    uint answShapeSubtype = target.GetCurrentSavedComponent<ObjectSequence>().CurrentChildIndex;

                    if (askedShape.CurrentChildIndex == target.CurrentChildIndex && askShapeSubtype == answShapeSubtype)
                    {
                        canClick = false;
                        Debug.Log("GOOD!");
                        goodFXSoundClip.Play();
                        logicShapes[logicShapes.Length - 1].gameObject.SetActive(true);
                        // Reveals the completed row: the hidden slot is shown again in place of
                        // the question mark.
                        qMark.SetActive(false);
                        askedShape.gameObject.SetActive(true);

                        // Progress is counted only when the star effect finishes, in
                        // LogicShapeGame_ParticleSystemDone, not at the moment of the click.
                        Instantiate(starsFX, Vector3.zero, transform.rotation).ParticleSystemDone += LogicShapeGame_ParticleSystemDone;

                        robo.setCurrentChildIndex(1);

                        RegisterAnswer(true, target);
                    }
                    else
                    {
                        // Penalties apply only when IsUniqueBadAnswer accepts this target;
                        // otherwise the click is ignored.
                        if (IsUniqueBadAnswer(target))
                        {
                            // The value returned by decreaseLifes is compared with zero; at zero
                            // the game ends with die(0) and clicks stay locked.
                            if (lifeHUD.decreaseLifes() > 0)
                            {
                                RegisterAnswer(false, target);
                                badFXSoundClip.Play();
                                Debug.Log("BAD!"); 
                                robo.setCurrentChildIndex(2);

                                // Cancelling first restarts the one-second timer, so after quick
                                // repeated mistakes the robo returns to frame 0 one second after
                                // the latest one.
                                CancelInvoke("ResetRobo");
                                Invoke("ResetRobo", 1);
                            }
                            else
                            {
                                die(0);
                                canClick = false;
                            }
                        }
                    }
                }       
            }
        }

        void ResetRobo()
        {
            robo.setCurrentChildIndex(0);
        }

        private void LogicShapeGame_ParticleSystemDone(ParticleSystemEvent target)
        {
            asked++;
            // Example: with toAsk 5, the fifth finished effect calls die(1); the earlier ones
            // start a FadeInOut that leads to the next question.
            if (asked >= toAsk)
            {
                die(1);
                Debug.Log("END GAME!");
            }
            else
            {
                FSCreen.FadeInOut(0.7f, 0.5f);
            }
        }

        public void AskChain()
        {
            // Every slot is re-enabled because the previous question left one hidden.
            foreach (ObjectSequence s in logicShapes)
            {
                s.gameObject.SetActive(true);
            }
            string[] chain = GenerateChain();
            Debug.Log(ArrayUtils.ArrayToString(chain));
            DrawChain(chain);

            // The hidden slot is drawn from a range whose lower bound is 3 for a two-element chain
            // and 4 for a three-element one. That keeps at least the first three or four slots
            // visible, showing the pattern more than once before the gap.
            Randomizer shapeToRemove = new Randomizer(chain.Length == minChainLength ? 3 : 4, 5);
            askedShape  = logicShapes[shapeToRemove.getRandom(false)];
            askedShape.gameObject.SetActive(false);

            qMark.transform.position = askedShape.transform.position;
            qMark.gameObject.SetActive(true);

            // The correct subtype index is passed to addBlock before the two wrong subtypes are
            // drawn from the hidden shape's subtype set.
            Randomizer answersRandomizer = new Randomizer(askedShape.GetCurrentSavedComponent<ObjectSequence>().children);
            answersRandomizer.randomRule.addBlock((int)askedShape.GetCurrentSavedComponent<ObjectSequence>().CurrentChildIndex);

            // Two drawn subtypes plus the correct one, shuffled; the array has three entries, so
            // answerShapes must not hold more than three.
            int[] answSubTypeArray = { answersRandomizer.getRandom(false), answersRandomizer.getRandom(false), (int)askedShape.GetCurrentSavedComponent<ObjectSequence>().CurrentChildIndex};
            ArrayUtils.randomize(ref answSubTypeArray);

            for (int i = 0; i < answerShapes.Length; i++)
            {
                // Every answer takes the hidden shape's type, so only the subtype tells them
                // apart.
                answerShapes[i].CurrentChildIndex = askedShape.CurrentChildIndex;
                answerShapes[i].GetCurrentSavedComponent<ObjectSequence>().setCurrentChildIndex(answSubTypeArray[i]);
            }

            RegisterQuestion(false);
        }

        private string[] GenerateChain()
        {
            // The loop repeats until it produces an id not in askedChains; starting from the empty
            // string forces at least one pass.
            string[] chain = null;
            string chainId = "";
            while (chainId == "" || askedChains.Contains(chainId))
            {
                shapeRandom = new Randomizer(logicShapes[0].children, true);
                for (int i = 0; i < logicShapes[0].children.Length; i++)
                {
                    shapeSubtypeRandom.Add(new Randomizer(logicShapes[0].GetSavedComponentAt<ObjectSequence>(i).children));
                }

                // The first two questions (asked 0 and 1) use two-element chains; from the third
                // on, chains have three elements.
                int chainLength = asked < 2 ? minChainLength : maxChainLength;

                chain = new string[chainLength];

                for (int i = 0; i < chainLength; i++)
                {
                    int shapeType = shapeRandom.getRandom(false);
                    int shapeSubtype = shapeSubtypeRandom[shapeType].getRandom(false);
                    // Each element is the type index followed by the subtype index, e.g. type 2
                    // with subtype 1 gives "21"; the id joins the elements, e.g. "21,03".
                    chain[i] = shapeType.ToString() + shapeSubtype.ToString();
                }

                chainId = string.Join(",", chain);
            }

            askedChains.Add(chainId);
            return chain;
        }

        /// <summary>
        /// Fills every logicShapes slot by cycling through the chain: with elements A and B and six
        /// slots, the row reads A B A B A B.
        /// </summary>
        private void DrawChain(string[] chain)
        {
            int chainPos = 0;
            for (int i = 0; i < logicShapes.Length; i++)
            {
                // Only the first two characters are read, so this relies on the type and the
                // subtype each being a single digit.
                int shapeType = int.Parse(chain[chainPos][0].ToString());
                int shapeSubtype = int.Parse(chain[chainPos][1].ToString());

                logicShapes[i].setCurrentChildIndex(shapeType);
                logicShapes[i].GetCurrentSavedComponent<ObjectSequence>().setCurrentChildIndex(shapeSubtype);

                chainPos++;
                // Wraps back to the first element after the last.
                chainPos = chainPos >= chain.Length ? 0 : chainPos;
            }
        }
    }
}
