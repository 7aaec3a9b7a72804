/*
 * Forwards Unity's OnMouseDown, OnMouseUp and OnMouseUpAsButton messages as one MouseEvent
 * carrying a MouseEventType and a target that a subclass picks: the GameObject itself for
 * MouseEventSystem, or its ObjectSequence component for SequenceMouseEvent. An extension also
 * returns an existing component or adds one.
 */
using EduUtils.Visual;
using UnityEngine;

namespace EduUtils.Events
{
    public enum MouseEventType { MOUSE_DOWN, MOUSE_RELEASE, CLICK, MouseUp = MOUSE_RELEASE }

    /// <summary>Turns Unity's mouse messages on its object into events, with the object's T as target.</summary>
    public class GenericMouseEvent<T> : MonoBehaviour
    {
        public delegate void MouseEventHandler(T target, MouseEventType type);
        public event MouseEventHandler MouseEvent;

        protected virtual T Target => GetComponent<T>();

        private void OnMouseDown() => MouseEvent?.Invoke(Target, MouseEventType.MOUSE_DOWN);
        private void OnMouseUp() => MouseEvent?.Invoke(Target, MouseEventType.MOUSE_RELEASE);
        /// <summary>
        /// CLICK comes only when the button is released over the same object it was pressed on.
        /// </summary>
        private void OnMouseUpAsButton() => MouseEvent?.Invoke(Target, MouseEventType.CLICK);
    }

    public class MouseEventSystem : GenericMouseEvent<GameObject>
    {
        protected override GameObject Target => gameObject;
    }

    public class SequenceMouseEvent : GenericMouseEvent<ObjectSequence> { }

    public static class GameObjectExtensions
    {
        public static T GetOrAddComponent<T>(this GameObject gameObject) where T : Component, new()
        {
            T component = gameObject.GetComponent<T>();
            return component != null ? component : gameObject.AddComponent<T>();
        }
    }
}
