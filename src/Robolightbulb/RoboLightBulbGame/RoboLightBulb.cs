/*
 * A light bulb that either shows a number or sits hidden as a blank. Hide and Show swap the bulb
 * sprite and the number. Move slides the bulb to a target in 0.5 s and then hides it. Blink pulses
 * the hidden-state sprite (child 1) until StopBlink.
 */
using DG.Tweening;
using EduUtils.Visual;
using UnityEngine;
using EduUtils.Events;
namespace Games.Game5
{
    [System.Serializable]
    public class RoboLightBulbMouseEvent : GenericMouseEvent<RoboLightBulb> { }
    public class RoboLightBulb : MonoBehaviour
    {
        public ObjectSequence lightBulb;
        public ObjectSequence Number;
        public Tween bulbTween;
        public bool isHidden;
        private SpriteRenderer bulbRenderer { get => lightBulb.children[1].GetComponent<SpriteRenderer>(); }
        public void Hide(bool invisible)
        {
            // Passing true also deactivates the object; either way the bulb is marked hidden,
            // loses its number and shows sprite 1.
            gameObject.SetActive(!invisible);
            isHidden = true;
            Number.gameObject.SetActive(false);
            lightBulb.setCurrentChildIndex(1);
        }
        public void Move(Transform target)
        {
            transform.DOMove(target.position, 0.5f).OnComplete(() =>
            {
                Hide(true);
            });
        }
        public void Show()
        {
            isHidden = false;
            Number.gameObject.SetActive(true);
            lightBulb.setCurrentChildIndex(0);
        }
        public void Blink()
        {
            // Loops until killed, fading alpha to 0.5 and back every 0.2 s; StopBlink kills the
            // tween and restores full white.
            bulbTween = bulbRenderer.DOFade(.5f, .2f).SetLoops(-1, LoopType.Yoyo);
        }
        public void StopBlink()
        {
            bulbTween.Kill();
            bulbRenderer.color = Color.white;
        }
    }
}
