/*
 * An egg that is itself an ObjectSequence holding number, letter and shape sequences. Its border's
 * visibility doubles as the selected state, and tempSelected fetches the ObjectSequence on
 * whichever child is current.
 */
using EduUtils.Visual;
using UnityEngine;
namespace Games.Game2
{
    public class DinoEgg : ObjectSequence
    {
        public ObjectSequence Number;
        public ObjectSequence Letter;
        public ObjectSequence Shape;

        public GameObject border;

        public bool selected
        {
            get => border.activeSelf;
        }
        public bool isGoodEgg;
        public ObjectSequence tempSelected {
            get => CurrentChild.GetComponent<ObjectSequence>();                    
        }

        public void ShowBorder()
        {
            border.SetActive(true);
        }
        public void HideBorder()
        {
            border.SetActive(false);
        }
    }
}
