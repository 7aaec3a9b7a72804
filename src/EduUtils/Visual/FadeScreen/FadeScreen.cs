/*
 * Makes a black SpriteRenderer cover and runs a timed cover, hold and uncover cycle as a
 * coroutine. It tweens the cover's alpha with DOFade and raises FadeEvent at each stage: VISIBLE
 * once covered, PARTIAL1 halfway through the hold, OVEREND as uncovering starts, and INVISIBLE at
 * the end.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;

namespace EduUtils.Visual.FadeScreen
{
    public enum FadeState { INVISIBLE, VISIBLE, PARTIAL1, OVEREND }

    /// <summary>A cover over the whole screen, behind which a game changes its level.</summary>
    public class FadeScreen : MonoBehaviour
    {
        public delegate void FadeEventHandler(FadeScreen target, FadeState state);
        public event FadeEventHandler FadeEvent;

        public static FadeScreen CreateFadeScreen(FadeState start, string sortingLayer)
        {
            var go = new GameObject("FadeScreen");
            SpriteRenderer cover = go.AddComponent<SpriteRenderer>();
            cover.sortingLayerName = sortingLayer;
            // Any start state other than INVISIBLE makes the cover opaque.
            cover.color = new Color(0, 0, 0, start == FadeState.INVISIBLE ? 0 : 1);
            return go.AddComponent<FadeScreen>();
        }

        /// <summary>Covers the screen in fadeTime, stays covered for waitTime, then uncovers in fadeTime.</summary>
        public void FadeInOut(float fadeTime, float waitTime)
        {
            StartCoroutine(DoFadeInOut(fadeTime, waitTime));
        }

        /// <summary>
        /// For example, fadeTime 0.5 and waitTime 2 raise VISIBLE at 0.5 s, PARTIAL1 at 1.5 s,
        /// OVEREND at 2.5 s and INVISIBLE at 3 s.
        /// </summary>
        private IEnumerator DoFadeInOut(float fadeTime, float waitTime)
        {
            SpriteRenderer cover = GetComponent<SpriteRenderer>();
            cover.DOFade(1, fadeTime);
            yield return new WaitForSeconds(fadeTime);
            FadeEvent?.Invoke(this, FadeState.VISIBLE);
            yield return new WaitForSeconds(waitTime / 2);
            FadeEvent?.Invoke(this, FadeState.PARTIAL1);
            yield return new WaitForSeconds(waitTime / 2);
            FadeEvent?.Invoke(this, FadeState.OVEREND);
            cover.DOFade(0, fadeTime);
            yield return new WaitForSeconds(fadeTime);
            FadeEvent?.Invoke(this, FadeState.INVISIBLE);
        }
    }
}
