/*
 * Records the object's local position, local scale and world rotation in Awake and restores them
 * on DoReset, so any later moves can be undone; DoReset before Awake would restore zero vectors
 * and a default quaternion.
 */
using UnityEngine;

namespace EduUtils.GameUtil
{
    /// <summary>Puts its object back where and as large as it started.</summary>
    public class ObjectResetter : MonoBehaviour
    {
        private Vector3 startPosition;
        private Vector3 startScale;
        private Quaternion startRotation;

        private void Awake()
        {
            startPosition = transform.localPosition;
            startScale = transform.localScale;
            startRotation = transform.rotation;
        }

        public void DoReset()
        {
            transform.localPosition = startPosition;
            transform.localScale = startScale;
            transform.rotation = startRotation;
        }
    }
}
