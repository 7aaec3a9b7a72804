using UnityEngine;

namespace EduUtils.Visual
{
    /// <summary>Shows a number with one object sequence a digit, each showing the child of its digit.</summary>
    public class ObjectSequenceNumberDisplay : MonoBehaviour
    {
        // most significant first; leading zeros are hidden
        public ObjectSequence[] digits;

        private int number;

        public int currentNumber
        {
            get => number;
            set
            {
                number = value;
                int rest = value;
                for (int i = digits.Length - 1; i >= 0; i--)
                {
                    digits[i].setCurrentChildIndex(rest % 10);
                    digits[i].gameObject.SetActive(rest > 0 || i == digits.Length - 1);
                    rest /= 10;
                }
            }
        }
    }
}
