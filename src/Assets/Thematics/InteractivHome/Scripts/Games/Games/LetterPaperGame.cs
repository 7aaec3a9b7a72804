using Scripts.Interface;
using EduUtils.Common;
using EduUtils.GameUtil;
using EduUtils.Visual;
using EduUtils.Events;
using EduUtils.Sound;
using System.Collections.Generic;
using UnityEngine;

namespace Games.Game15
{

    /// <summary>
    /// Each paper shows a letter. A voice names one of them, and the player clicks the paper with
    /// that letter.
    /// </summary>
    public class LetterPaperGame : MainGameScript<GameObject>
    {
        public int toAsk = 10;
        //Clicks
        private bool canClick = true;
        //List<GameObject> ClickedPapers - list of cliked papers
        private List<GameObject> ClickedPapers = new List<GameObject>();
        #region groups
        public LifeHUD lifeHUD;
        #endregion
        #region content
        public AudioClip badFXClip;
        // для пусков ответов
        public ParticleSystemCleaner starsFX;
        //рандомайзер на спрайты
        /// <summary>
        /// определим два мсассива для определении и картинки и листы
        /// </summary>
        public Sprite[] paperSprites;
        public Sprite[] paperDefaultSprites;

        /// <summary>
        /// Clips are looked up by the lowercased name of the letter's current child, so clip names
        /// must match those names.
        /// </summary>
        public AudioClip[] LetterClips;
        public GameObject[] papers;
        /// <summary>
        /// letters[i] is read as the letter on papers[i]; the click check compares the two indexes.
        /// </summary>
        public ObjectSequence[] letters;
        public ObjectSequence mouseMouth;
        //Listen button
        public GameObject relistenButton;
        #endregion

        // int to ask
        [ReadOnly]
        public int asked ;
        private Randomizer letterRandom;
        private SoundManager sManager;
        private SoundClip playingClip;
        private SoundClip BadFXSoundClip;

        // Use this for initialization
        public void Start()
        {
            SoundManager.reset();
            sManager = SoundManager.getInstance();
            sManager.addSounds(LetterClips, "VOICE");

            BadFXSoundClip = sManager.addSound(badFXClip, "SFX");
            // The same randomizer picks letter children in ShowLevel and indexes into letters in
            // GetOneLetter, so its range must fit both.
            letterRandom = new Randomizer(letters[0].children);

            // registers the listen event
            relistenButton.AddComponent<MouseEventSystem>().MouseEvent += DoRelisten;

            // create an array to store the paper default sprites
            paperDefaultSprites = new Sprite[papers.Length];

            // register the cliack of papers

            int index = 0;
            foreach (GameObject obj in papers)
            {
                //record a MouseEventSystem on papers
                obj.gameObject.AddComponent<MouseEventSystem>().MouseEvent += OnPaperClick;
                //record a default deisgn on paper
                paperDefaultSprites[index] = obj.GetComponent<SpriteRenderer>().sprite;
                index++;
            }
            ShowLevel();
        }

        /// <summary>
        /// When a paper is clicked check if the letter is corect
        /// </summary>
        /// <param name="target"></param>
        /// <param name="type"></param>
        private void OnPaperClick(GameObject target, MouseEventType type)
        {
            if (type == MouseEventType.MOUSE_DOWN && canClick)
            {
                // this paper was not clicked already
                if (ClickedPapers.Contains(target))
                    return;

                int index = System.Array.IndexOf(papers, target);
                // getLastBlock() is the letters index drawn by the last GetOneLetter.
                if (index == letterRandom.randomRule.getLastBlock())
                {
                    // we found the good letter
                    target.GetComponent<SpriteRenderer>().sprite = paperSprites[index];

                    // A found paper stays in ClickedPapers and ignores later clicks.
                    ClickedPapers.Add(target);
                    Debug.Log("GOOD!");
                    //1 - happy
                    mouseMouth.setCurrentChildIndex(1);
                    //using to create and play disapper stars anim
                    GameObject.Instantiate(starsFX, target.transform.position, transform.rotation);
                    // Draws the next letter, or ends the game once asked reaches toAsk, before
                    // this answer is registered.
                    GetOneLetter();
                    //на сколько удачны ответ 
                    RegisterAnswer(true, target);
                } else if (IsUniqueBadAnswer(target))
                {
                    //wrong answer
                    if (lifeHUD.decreaseLifes() > 0)
                    {
                        RegisterAnswer(false, target);
                        mouseMouth.setCurrentChildIndex(2);
                        Debug.Log("bad!");
                        BadFXSoundClip.Play();
                    }
                    else
                    {
                        //game over
                        canClick = false;
                        die(0);
                    }
                }


                // Cancelling first means rapid clicks restart the one-second timer instead of
                // stacking resets.
                CancelInvoke("ResetMouth");
                Invoke("ResetMouth", 1f);
            }
        }

        /// <summary>
        /// Called by name through Invoke, so renaming it breaks the mouth reset without a compile
        /// error.
        /// </summary>
        public void ResetMouth()
        {
            mouseMouth.setCurrentChildIndex(0);
        }

        private void DoRelisten(GameObject target, MouseEventType type)
        {
            // playingClip is null until the first letter is asked.
            if (type == MouseEventType.MOUSE_DOWN && canClick && playingClip != null)
            {
                if (!sManager.IsPlaying(playingClip))
                {
                    sManager.Play(playingClip);
                }
            }
        }

        #region letter

        private void ShowLevel()
        {
            foreach (ObjectSequence obj in letters)
            {
                obj.setCurrentChildIndex(letterRandom.getRandom(false));
            }
            letterRandom.randomRule.Reset();
            GetOneLetter();
        }

        private void GetOneLetter()
        {
            // Checked before drawing. With toAsk = 10, ten letters are asked, and the call after
            // the tenth correct answer ends the game.
            if (asked >= toAsk)
            {
                Debug.Log("END GAME !");
                canClick = false;
                die(1); 
                return;
            }

            string letterName = letters[letterRandom.getRandom()].CurrentChild.name.ToLower();
            Debug.Log(letterName);
            playingClip = sManager.getLayerByName("VOICE").getSoundByName(letterName);
            playingClip.Play();
            RegisterQuestion(false);
            // applying asked count 
            asked++;
        }
        #endregion letter

    }
}
