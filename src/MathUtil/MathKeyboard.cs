/*
 * Turns clicks on its keys into MathKeyPressed events. Start adds a MouseEventSystem to every
 * number key and to the erase key and routes them all to OnKey. OnKey ignores presses and releases
 * and reports a CLICK as DELETE for the erase key, or as NUMBER with the key's place in
 * numberKeys.
 */
using System;
using EduUtils.Events;
using UnityEngine;

namespace MathUtil
{
    public enum MathKeyType { NUMBER, DELETE, REMOVE = DELETE }

    /// <summary>The on-screen keyboard: number keys, whose value is their place, and the erase key.</summary>
    public class MathKeyboard : MonoBehaviour
    {
        public delegate void MathKeyPressedHandler(MathKeyType type, int value, GameObject key);
        public event MathKeyPressedHandler MathKeyPressed;

        public GameObject[] numberKeys;
        public GameObject eraseKey;

        private void Start()
        {
            foreach (GameObject key in numberKeys)
            {
                key.AddComponent<MouseEventSystem>().MouseEvent += OnKey;
            }
            eraseKey.AddComponent<MouseEventSystem>().MouseEvent += OnKey;
        }

        private void OnKey(GameObject key, MouseEventType type)
        {
            if (type != MouseEventType.CLICK) return;
            if (key == eraseKey)
            {
                MathKeyPressed?.Invoke(MathKeyType.DELETE, 0, key);
            }
            else
            {
                // A key at numberKeys[7] reports 7, so the order of the array sets each key's
                // digit.
                MathKeyPressed?.Invoke(MathKeyType.NUMBER, Array.IndexOf(numberKeys, key), key);
            }
        }
    }
}
