/*
 * Runs a path-following game over GridWay levels. The character starts at the first cell of the
 * level's path, and the player must click the next cell, whose arrow direction is shown on the
 * arrow sequence and spoken. Each right click marks the cell and places an arrow; reaching an exit
 * cell walks the character along the whole path, and the end of the star particles counts the
 * level as solved. Wrong clicks cost a life once per distinct target. The fade screen's OVEREND
 * event builds the next level and INVISIBLE reopens input and asks for its first step.
 */
using EduUtils.Common;
using EduUtils.Events;
using EduUtils.GameUtil;
using EduUtils.Visual;
using EduUtils.Visual.FadeScreen;
using Scripts.Interface;
using System.Collections.Generic;
using UnityEngine;
using EduUtils.Sound;
using DG.Tweening;


namespace Games.Game18
{
    public class SeasonsGame : MainGameScript<WayCell>
    {
        public ObjectSequence character;
        public ObjectSequence seasonSequence;

        /// <summary>
        /// Indexed by (int)ArrowType, both for questions and for Relisten.
        /// </summary>
        public AudioClip[] Clips;

        public AudioClip goodFXClip;
        public AudioClip badFXClip;

        public ParticleSystemCleaner starsFX;

        public ObjectSequence arrowPrefab;
        public ObjectSequence arrow;

        public GameObject relistenButton;

        public GridWay[] gridWayLevels;

        public int toAsk;
        [ReadOnly]
        public int asked;

        /// <summary>
        /// mixLevels shuffles gridWayLevels once per game; randomLevels draws levels without
        /// repeats, refilling when all are used; with neither, levels advance in order.
        /// </summary>
        public bool mixLevels;
        public bool randomLevels;

        [ReadOnly]
        public int currentLevelIndex = 0;
        private GridWay _grid;
        private Randomizer levelRandom;

        private bool levelsMixed = false;

        private int currentCellIndex;

        private List<WayCell> currentLevelWay = new List<WayCell>();

        public ArrowType currentAskedArrowType;

        public LifeHUD lifeHUD;

        FadeScreen FSCreen;

        private SoundManager sManager;
        private List<SoundClip> SoundClips;

        private SoundClip GoodFXSoundClip;
        private SoundClip BadFXSoundClip;
        private bool canClick = true;


        public void Start()
        {
            SoundManager.reset();

            sManager = SoundManager.getInstance();
            SoundClips = sManager.addSounds(Clips, "VOICE");
            GoodFXSoundClip = sManager.addSound(goodFXClip, "SFX");
            BadFXSoundClip = sManager.addSound(badFXClip, "SFX");

            FSCreen = FadeScreen.CreateFadeScreen(FadeState.INVISIBLE, "foreground9");
            FSCreen.FadeEvent += FSCreen_FadeEvent;

            levelRandom = new Randomizer(gridWayLevels, false);
            // One draw sets both the season and the character, so they always share the same child
            // index.
            seasonRandom = new Randomizer(seasonSequence.children, true);
            relistenButton.AddComponent<MouseEventSystem>().MouseEvent += DoRelisten;

            ShowLevel();
            // The first level is asked for directly; later levels are asked for when the fade
            // reports INVISIBLE.
            GetCell();
        }

        private void DoRelisten(GameObject target, MouseEventType type)
        {
            if (type != MouseEventType.CLICK)
                return;
            if (!canClick)
                return;
            if (!sManager.IsPlaying(SoundClips[(int)currentAskedArrowType]))
            {
                SoundClips[(int)currentAskedArrowType].Play();
            }
        }

        private void FSCreen_FadeEvent(FadeScreen target, FadeState state)
        {
            if (state == FadeState.INVISIBLE)
            {
                canClick = true;
                GetCell();
            }
            else if (state == FadeState.OVEREND)
            {
                ShowLevel();
            }
        }

        public void ShowLevel()
        {

            if (mixLevels && !levelsMixed)
            {//csak egyszer kell
                levelsMixed = true;
                ArrayUtils.randomize(ref gridWayLevels);
            }

            if (randomLevels)
            {
                if (!levelRandom.randomRule.hasNumbersLeft())
                    levelRandom.randomRule.Reset();


                currentLevelIndex = levelRandom.getRandom(false);
            }

            // Only the current level's grid stays active.
            if (_grid)
                _grid.gameObject.SetActive(false);

            SpawnedArrows = new List<ObjectSequence>();
            currentCellIndex = 0;

            _grid = gridWayLevels[currentLevelIndex];

            _grid.gameObject.SetActive(true);

            currentLevelWay = _grid.wayCells;

            // Every cell's look is reset to child 0, and the click component is added only where
            // it is missing, so revisiting a level adds no second handler.
            for (int i = 0; i < _grid.Length; i++)
            {
                for (int j = 0; j < _grid[i].elements.Length; j++)
                {
                    _grid[i][j].setCurrentChildIndex(0);
                    if (!_grid[i][j].GetComponent<WayCellMouseEventSystem>())
                        _grid[i][j].gameObject.AddComponent<WayCellMouseEventSystem>().MouseEvent += OnWayCellClick;
                }
            }
            foreach (WayCell wCell in currentLevelWay)
            {
                wCell.setCurrentChildIndex(0);
                wCell.used = false;
            }

            // The start cell is pre-marked with its arrow, so play begins at index 0 and the first
            // question is for index 1.
            currentLevelWay[currentCellIndex].setCurrentChildIndex(1);
            currentLevelWay[currentCellIndex].used = true;

            ObjectSequence newArrow = Instantiate(arrowPrefab, currentLevelWay[currentCellIndex].transform.position, transform.rotation);

            newArrow.setCurrentChildIndex((int)currentLevelWay[currentCellIndex].cellArrowType);
            SpawnedArrows.Add(newArrow);

            newArrow.transform.SetParent(currentLevelWay[currentCellIndex].transform);

            seasonSequence.setCurrentChildIndex(seasonRandom.getRandom(false));
            character.setCurrentChildIndex(seasonRandom.randomRule.getLastBlock());

            // The character stands 2.25 units left of the first cell and the season 2.25 units
            // right of the last.
            Vector3 charPos = new Vector3(currentLevelWay[currentCellIndex].transform.position.x - 2.25f, currentLevelWay[currentCellIndex].transform.position.y);

            character.transform.position = charPos;

            Vector3 seasonsPos = new Vector3(currentLevelWay[currentLevelWay.Count - 1].transform.position.x + 2.25f, currentLevelWay[currentLevelWay.Count - 1].transform.position.y);

            seasonSequence.transform.position = seasonsPos;

            GetExit();
        }

        private void OnWayCellClick(WayCell target, MouseEventType type)
        {

            if (type != MouseEventType.CLICK)
            {
                return;
            }
            if (!canClick)
                return;

                // Clicking a cell already walked is ignored and costs no life.
                if (target.used)
            {//Ha mar hasznalva volt akkor ne..
                return;
            }
            // A click counts only if it is the expected next cell, is marked as a path cell and
            // carries the announced arrow type; each failed check goes to TakeLife.
            if (target == nextCell)
            {
                if (target.isWayCell)
                {
                    if (currentAskedArrowType == target.cellArrowType)
                    {
                        target.setCurrentChildIndex(1);

                        ObjectSequence newArrow = Instantiate(arrowPrefab, target.transform.position, transform.rotation);

                        newArrow.setCurrentChildIndex((int)target.cellArrowType);
                        SpawnedArrows.Add(newArrow);

                        newArrow.transform.SetParent(target.transform);

                        Debug.Log("GOOD!");
                        RegisterAnswer(true, target);
                        target.used = true;
                        // Moves the walker forward, so GetCell then asks for the cell after this
                        // one.
                        currentCellIndex++;

                        if (target.isExitCell)
                        {

                            canClick = false;

                            Debug.Log("MATCH DONE!");

                            foreach (ObjectSequence arrw in SpawnedArrows)
                            {
                                Destroy(arrw.gameObject);
                            }

                            Vector3[] pathOfTravel = new Vector3[currentLevelWay.Count];

                            for (int i = 0; i < currentLevelWay.Count; i++)
                            {
                                pathOfTravel[i] = currentLevelWay[i].transform.position;
                            }

                            // The loop leaves time at (cells − 1) × 0.5: a six-cell path gives 2.5
                            // s.
                            float perSec = 0.5f;

                            float time = 0;

                            for (int i = 0; i < pathOfTravel.Length; i++)
                            {
                                time = (i * perSec);
                            }

                            Debug.Log(time);

                            // Walks the character in straight lines through every path cell
                            // centre; the level counts only when the stars' particles finish, not
                            // when the walk ends.
                            character.transform.DOPath(pathOfTravel,
                                        time,
                                        DG.Tweening.PathType.Linear,
                                        DG.Tweening.PathMode.Full3D, 10)
                                        .OnComplete(() => {

                                            GoodFXSoundClip.Play();
                                            var part = Instantiate(starsFX, Vector3.zero,
                                                    transform.rotation);

                                            part.ParticleSystemDone += SeasonsGame_ParticleSystemDone;

                                        });
                        }
                        else
                        {
                            GetCell();
                        }
                    }
                    else
                    {
                        TakeLife(target);
                    }
                }
                else
                {
                    TakeLife(target);
                }
            }
            else
            {
                TakeLife(target);
            }
        }

        private void TakeLife(WayCell target)
        {
            // Repeated clicks on the same wrong cell cost one life at most.
            if (IsUniqueBadAnswer(target))
            {
                if (lifeHUD.decreaseLifes() > 0)
                {
                    RegisterAnswer(false, target);
                    Debug.Log("BAD");

                    BadFXSoundClip.Play();
                }
                else
                {
                    canClick = false;

                    die(GameOutcome.Loose);
                }
            }
        }

        private void SeasonsGame_ParticleSystemDone(ParticleSystemEvent target)
        {
            asked++;
            if (asked >= toAsk)
            {
                die(GameOutcome.Win);
                Debug.Log("END GAME!");
            }
            else
            {
                // Advances in order with wrap-around: with 3 levels, index 2 goes back to 0. In
                // randomLevels mode ShowLevel replaces this value.
                currentLevelIndex = (currentLevelIndex + 1) % gridWayLevels.Length;
                FSCreen.FadeInOut(0.7f, 0.5f);
            }
        }

        private WayCell nextCell;

        private List<ObjectSequence> SpawnedArrows;

        private Randomizer seasonRandom;

        /// <summary>
        /// Reads the cell after currentCellIndex, so the path must reach an exit cell before its
        /// last entry is passed.
        /// </summary>
        public void GetCell()
        {
            RegisterQuestion(false);
            nextCell = currentLevelWay[currentCellIndex + 1];

            currentAskedArrowType = nextCell.cellArrowType;

            int AskedIndex = (int)nextCell.cellArrowType;

            arrow.setCurrentChildIndex(AskedIndex);

            SoundClips[AskedIndex].Play();
        }

        public void GetExit()
        {
            for (int i = 0; i < _grid.Length; i++)
            {
                // j starts at the last index, so only the final element of each row is marked as
                // an exit: with rows of 5, element 4.
                for (int j = _grid[i].elements.Length - 1; j < _grid[i].elements.Length; j++)
                {
                    _grid[i][j].isExitCell = true;
                }
            }
        }
    }
}
