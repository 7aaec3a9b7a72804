/*
 * Keeps one child of a list active: setting CurrentChildIndex stores the index and activates the
 * child at that position while deactivating every other one. The index is serialized, but children
 * switch only when the setter runs, not when the field is loaded.
 */
using UnityEngine;

namespace EduUtils.Visual
{
    /// <summary>Shows exactly one of its children (the scene's list), the current one.</summary>
    public class ObjectSequence : MonoBehaviour
    {
        public GameObject[] children;

        [SerializeField]
        private uint currentChildIndex;

        public uint CurrentChildIndex
        {
            get => currentChildIndex;
            set
            {
                currentChildIndex = value;
                for (int i = 0; i < children.Length; i++)
                {
                    children[i].SetActive(i == value);
                }
            }
        }

        public GameObject CurrentChild => children[currentChildIndex];

        /// <summary>
        /// A negative index wraps to a large uint, which matches no child, so all children are
        /// hidden.
        /// </summary>
        public void setCurrentChildIndex(int index) => CurrentChildIndex = (uint)index;

        public void setCurrentChildIndex(uint index) => CurrentChildIndex = index;

        public void setRandomCurrentChildIndex() => setCurrentChildIndex(Random.Range(0, children.Length));

        public T GetSavedComponentAt<T>(int index) => children[index].GetComponent<T>();

        public T GetCurrentSavedComponent<T>() => CurrentChild.GetComponent<T>();
    }
}
