using UnityEngine;

namespace EduUtils.Visual
{
    /// <summary>While blink is set, the object's sprite shows and hides in turn.</summary>
    public class Blinker : MonoBehaviour
    {
        public bool blink;
        public float period = 0.5f;

        private float elapsed;

        private void Update()
        {
            elapsed = blink ? elapsed + Time.deltaTime : 0;
            SpriteRenderer sprite = GetComponent<SpriteRenderer>();
            Color color = sprite.color;
            color.a = (int)(elapsed / period) % 2 == 0 ? 1 : 0;
            sprite.color = color;
        }
    }
}
