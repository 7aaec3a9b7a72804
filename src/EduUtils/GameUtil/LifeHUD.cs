using System.Linq;
using UnityEngine;

namespace EduUtils.GameUtil
{
    /// <summary>Shows the lives left, one icon a life.</summary>
    public class LifeHUD : MonoBehaviour
    {
        public GameObject[] lifes;

        /// <summary>Takes a life; returns how many are left.</summary>
        public int decreaseLifes()
        {
            GameObject last = lifes.LastOrDefault(life => life.activeSelf);
            if (last != null) last.SetActive(false);
            return lifes.Count(life => life.activeSelf);
        }
    }
}
