using Scripts.Interface;
using EduUtils.Common;
using EduUtils.GameUtil;
using DG.Tweening;
using EduUtils.Visual;
using EduUtils.Visual.FadeScreen;
using EduUtils.Events;
using EduUtils.Sound;
using System.Collections.Generic;
using UnityEngine;

namespace Games.Game16
{

    /// <summary>
    /// One gofer, gofers[0], shows the asked number. The others show its two neighbours (number - 1
    /// and number + 1) mixed with three other numbers, and both neighbours must be clicked.
    /// </summary>
    public class BeeGoferNeighborNumberGame : MainGameScript<ObjectSequence>
    {
        #region groups
        public LifeHUD lifeHUD;
        /// <summary>
        /// Two neighbours per round: the number just below and the number just above.
        /// </summary>
        const int TO_FIND = 2;
        #endregion
        #region content
        public AudioClip goodFXClip;
        public AudioClip badFXClip;
        // int to ask
        public int toAsk;
        [ReadOnly]
        public int asked;
        //neighbors
        public Transform[] neighborPositions;
        //Stars Particles
        public ParticleSystemCleaner starsFX;
        /// <summary>
        /// Asked numbers are drawn from MIN..MAX, and the neighbours reach one below MIN and one
        /// above the largest draw, so the number sprites must cover that wider span.
        /// </summary>
        public const int MIN = 2;
        public const int MAX = 8;
        public ObjectSequence[] gofers;
        //Randomizers
        private Randomizer numberRandom;
        bool canClick;
        private FadeScreen FSCreen;
        List<ObjectSequence> goodSelected;
        int found;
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
            //fade screens
            FSCreen = FadeScreen.CreateFadeScreen(FadeState.INVISIBLE, "foreground9");
            // VISIBLE (screen covered) refills the gofers; INVISIBLE turns clicks back on.
            FSCreen.FadeEvent += FSCreen_FadeEvent;
            numberRandom = new Randomizer(MIN, MAX);
            //add events for each option
            foreach (ObjectSequence obj in gofers)
            {
                obj.gameObject.AddComponent<SequenceMouseEvent>().MouseEvent += OnGoferClick;
            }
            canClick = true;
            FillGofers();
        }

        private void FSCreen_FadeEvent(FadeScreen target, FadeState state)
        {
            if (state == FadeState.INVISIBLE)
            {
                canClick = true;
            }
            else if (state == FadeState.VISIBLE)
            {
                // reset every resetable object
                foreach (ObjectResetter or in GameObject.FindObjectsOfType<ObjectResetter>())
                {
                    // This runs while the screen is fully covered, before FillGofers sets up the
                    // new round.
                    or.DoReset();
                }
                FillGofers();
            }
        }

        private void OnGoferClick(ObjectSequence target, MouseEventType type)
        {
            // Child index 2 marks a gofer already found, so it can't count twice.
            // GetComponentsInChildren returns the gofer's own ObjectSequence first, so [1] is the
            // number sequence inside it.
            if (type == MouseEventType.MOUSE_DOWN && canClick)
            {
                //если предмет прозрачный - приемам
                if (target.CurrentChildIndex == 2)
                    return;

                //индекс числа где выходишь ты сам на него кликаешь

                int currentNumberId = (int)target.GetComponentsInChildren<ObjectSequence>()[1].CurrentChildIndex;
                // индекс что я запрашиваю
                int num = numberRandom.randomRule.getLastBlock();
                //проерием правелный ли клик
                if (currentNumberId == num - 1 || currentNumberId == num + 1)
                {
                    // имеется в виду верный ответ, вызываем частици
                    GameObject.Instantiate(starsFX, target.transform.position, transform.rotation);
                    //скрывам обертку и меням пузырь на прозрачный
                    target.setCurrentChildIndex(2);
                    Debug.Log("GOOD!");
                    // воспроизводим звуковой ответ
                    GoodFXSoundClip.Play();
                    // сохраним такой обьект
                    goodSelected.Add(target);
                    found++;
                    // Once both neighbours are found, clicks stop and every option except
                    // gofers[0] and the found ones shrinks away. The found one equal to number - 1
                    // moves to neighborPositions[1] and the other to [0]. A star burst on
                    // gofers[0] ends the round when it finishes.
                    if (found >= TO_FIND)
                    {
                        //как тольлко TO_FIND гороодов найден 
                        canClick = false;
                        Debug.Log("MATCH DONE!");
                        //убиваем отображения пузыро
                        foreach (ObjectSequence obj in gofers)
                        {
                            // данный пузрь плохой то скрываем
                            if (System.Array.IndexOf(gofers, obj) > 0 && !goodSelected.Contains(obj))
                            {
                                // уменьшаем масштаб
                                obj.transform.DOScale(0, 0.5f);
                            }
                        }
                        // распоагаем ближайшие городы 

                        for (int i = 0; i < goodSelected.Count; i++)
                        {
                            //возьмем два соседственных обьектов
                            //берем нашего гороода
                            ObjectSequence numberGO = goodSelected[i].GetComponentsInChildren<ObjectSequence>()[1];
                            //перемещаем его ближе к большой сфере
                            //neigbhorpos 0 and 1
                            goodSelected[i].transform.DOMove(/*chooose left or right*/neighborPositions[numberGO.CurrentChildIndex == num - 1 ? 1 : 0].position, 0.5f);
                        }
                        //добавляем частици и репистрируем события ParticleSystemDone
                        GameObject.Instantiate(starsFX, gofers[0].transform.position, transform.rotation).ParticleSystemDone += BeeGoferNeighborNumberGame_ParticleSystemDone;
                    }
                    // This runs for every correct click, including the one that completes the
                    // round.
                    RegisterAnswer(true, target);
                }
                else if (IsUniqueBadAnswer(target))
                {
                    //wrong answer
                    if (lifeHUD.decreaseLifes() > 0)
                    {
                        // A wrong click is registered only while lives remain; the last life goes
                        // straight to die(0).
                        RegisterAnswer(false, target);
                        BadFXSoundClip.Play();
                        Debug.Log("BAD!");
                    }
                    else
                    {
                        //game over
                        die(0);
                        canClick = false;
                    }
                }

            }

        }

        //когда все частици игралт 
        private void BeeGoferNeighborNumberGame_ParticleSystemDone(ParticleSystemEvent target)
        {
            // asked counts finished rounds. The next round starts from the fade's VISIBLE event.
            asked++;
            if (asked >= toAsk)
            {
                die(1);
                Debug.Log("GAME DONE!");

                // last  question end game !
                return;
            }
            FSCreen.FadeInOut(0.7f, 0.5f);
        }

        /// <summary>
        /// обработка на порядке отображения и на случайность
        /// </summary>
        public void FillGofers()
        {
            RegisterQuestion(false);

            // This draw becomes getLastBlock(), which the click handler reads as the asked number,
            // so numberRandom must not be drawn again during the round.
            gofers[0].GetComponentsInChildren<ObjectSequence>()[1].setCurrentChildIndex(numberRandom.getRandom());
            //add left number and right number to array
            int[] answers = new int[] { numberRandom.randomRule.getLastBlock() - 1, numberRandom.randomRule.getLastBlock() + 1 };
            // create list of good answer
            List<int> all = new List<int>();
            //to add the numeric answer value
            all.AddRange(answers);
            // Two answers plus three extras give five values, one each for gofers[1] to gofers[5].
            // Any gofer past gofers[5] would index beyond the list.
            int toAdd = 3;
            //Создаем другой рандомайзер
            Randomizer randomize = new Randomizer(MIN, MAX);
            // добавляем 1 и 2 из толькол что созданного рандомайзера, и добавил последнюю цифру из мейн рандомайзера
            randomize.randomRule.addBlock(answers[0]);
            // Both answers and the asked number are added as blocks on the second randomizer
            // before the three extra draws.
            randomize.randomRule.addBlock(answers[1]);
            randomize.randomRule.addBlock(numberRandom.randomRule.getLastBlock());
            //добавляем три другие выриабельные цифры
            for (int i = 0; i < toAdd ; i++)
            {
                all.Add(randomize.getRandom());
            }
            //перемешиваем наш массив
            ArrayUtils.randomizeList(ref all);

            int index = 0;

            // IndexOf != 0 skips gofers[0], which keeps the asked number.
            foreach (ObjectSequence obj in gofers)
            {
                //Пропуск первого так как он остается прежним
                if (System.Array.IndexOf(gofers, obj) != 0)
                {
                    //ставим наш элемент на первый элемент
                    obj.setCurrentChildIndex(1);
                    //gofers[1] - загаанает число
                    obj.GetComponentsInChildren<ObjectSequence>()[1].setCurrentChildIndex(all[index]);
                    index++;
                }
            }
            // These are reset every round. Start calls FillGofers before any click, so
            // goodSelected is never null in the click handler.
            found = 0;
            goodSelected = new List<ObjectSequence>();
        }
    }
}
