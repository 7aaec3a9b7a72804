/*
 * Drives a two-pan balance. Every frame Update tilts the beam toward the angle for the current
 * question type, sets balanced by comparing how many glasses are active on each side, and sets
 * canCheck once the right pan holds a glass. A caller sets up a round with ResetBalance,
 * SetLeftGlassesCount, SetRightGlassesCount and Configure, and adds glasses with AddRightGlass.
 * Tapping a right glass removes it and raises OnGlassReturn. leftMass and rightMass are counters
 * kept apart from the active glass counts that decide balanced.
 */
using System.Linq;
using UnityEngine;


namespace Games.Game12
{
    public class Balance : MonoBehaviour
    {
        public Rigidbody2D balanceRb;
        public Rigidbody2D leftRb;
        public Rigidbody2D rightRb;

        public GameObject[] leftGlasses;
        public GameObject[] rightGlasses;


        /// <summary>
        /// Only SetLeftGlassesCount writes leftMass; balanced ignores it.
        /// </summary>
        [ReadOnly]
        public int leftMass;
        /// <summary>
        /// Changed by the add, remove and set calls; SetRightGlassesCount changes this without
        /// showing any glasses.
        /// </summary>
        [ReadOnly]
        public int rightMass;
        public bool balanced = false;
        public bool canClick = true;
        public bool canCheck = false;



        public QuestionType questionType = QuestionType.ANGLE_LEFT;






        public void Start()
        {
            foreach (var item in rightGlasses)
            {
                item.AddComponent<EduUtils.Events.MouseEventSystem>().MouseEvent += OnGlassClick;
            }
            rightMass = 0;
        }


        public void Update()
        {


            switch (questionType)
            {
                case QuestionType.ANGLE_LEFT:
                    // True while the left holds more active glasses; e.g. with 5 on the left, any
                    // 1 to 4 on the right passes once canCheck allows a check.
                    balanced = (getLeftActivedGlasses() > getRightActivedGlasses());


                    // The beam eases toward 8 degrees each frame by a fraction equal to the frame
                    // time; the target depends on the question type, not on the glasses.
                    balanceRb.MoveRotation(Mathf.LerpAngle(balanceRb.rotation, 8, 1 * Time.deltaTime));

                    break;
                case QuestionType.ANGLE_RIGHT:

                    balanced = (getRightActivedGlasses() > getLeftActivedGlasses());


                    balanceRb.MoveRotation(Mathf.LerpAngle(balanceRb.rotation, -8, 1 * Time.deltaTime));
                    break;
                case QuestionType.EQUILIBRIUM:
                    balanced = (getRightActivedGlasses() == getLeftActivedGlasses());


                    balanceRb.MoveRotation(Mathf.LerpAngle(balanceRb.rotation, 0, 1 * Time.deltaTime));
                    break;
                default:
                    break;
            }

            canCheck = getRightActivedGlasses() > 0;

        }



        private int getLeftActivedGlasses()
        {
            return leftGlasses.Count(e => e.activeSelf);
        }


        private int getRightActivedGlasses()
        {
            return rightGlasses.Count(e => e.activeSelf);
        }



        public void Configure(QuestionType questionType)
        {
            this.questionType = questionType;
        }


        private void OnGlassClick(GameObject target, EduUtils.Events.MouseEventType type)
        {
            if (type == EduUtils.Events.MouseEventType.MouseUp && canClick)
            {

                RemoveRightGlass(target);

            }
        }

        public void ResetBalance()
        {

            foreach (var item in leftGlasses)
            {
                item.SetActive(false);
            }
            foreach (var item in rightGlasses)
            {
                item.SetActive(false);
            }
            rightMass = 0;
        }

        public void SetLeftGlassesCount(int count)
        {

            for (int i = 0; i < count; i++)
            {

                // Only turns glasses on, so ResetBalance must run first; a count above
                // leftGlasses.Length throws.
                leftGlasses[i].SetActive(true);
            }
            leftMass = count;
        }


        public void SetRightGlassesCount(int count)
        {
            rightMass = count;
        }



        public void AddRightGlass()
        {
            // Does nothing when every right glass is already shown.
            if (findInactiveGlass())
            {
                findInactiveGlass().SetActive(true);
                rightMass++;
            }


        }

        private GameObject findInactiveGlass()
        {
            foreach (var item in rightGlasses)
            {

                if (!item.activeSelf)
                {
                    return item;
                }


            }
            return null;
        }

        public void RemoveRightGlass(GameObject target)
        {
            rightMass--;
            target.SetActive(false);
            // Tells the listener a glass has left the pan so it can show one back in the tray.
            OnGlassReturn?.Invoke();

        }

        public event UnityEngine.Events.UnityAction OnGlassReturn;
    }
}
