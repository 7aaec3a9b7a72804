/*
 * A memory card. Show fades the front cover out over 0.25 s to reveal shapeSet, and Hide fades it
 * back. isLocked is set by Freeze and cleared by ResetShape; MemoryShapeGame ignores clicks on
 * locked cards.
 */
using DG.Tweening;
using EduUtils.Visual;
using UnityEngine;
using EduUtils.Events;
namespace Games.Game3
{
    [System.Serializable]
    public class MemoryClickableShapeMouseEvent : GenericMouseEvent<ClickableShape>
    {
    }
    public class ClickableShape : MonoBehaviour
    {
        public ObjectSequence shapeSet;
        public SpriteRenderer shapeFront;
        public bool isLocked = false;

        public void Show()
        {
            shapeFront.DOFade(0, 0.25f);
        }

        public void Hide()
        {
            shapeFront.DOFade(1, 0.25f);
        }
        public void Freeze()
        {
            isLocked = true;
        }
        public void ResetShape()
        {
            isLocked = false;
            Hide();
        }
    }
}
