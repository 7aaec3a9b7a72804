/*
 * Turns the distance between two points into a duration, at a speed of distance units per time
 * units.
 */
using UnityEngine;

namespace EduUtils.GameUtil
{
    /// <summary>Times moves made at one speed: distance in time.</summary>
    public class TimeCalculator
    {
        private readonly float distance;
        private readonly float time;

        public TimeCalculator(float distance, float time)
        {
            this.distance = distance;
            this.time = time;
        }

        /// <summary>
        /// For example, distance 2 and time 0.5 give a 6-unit move 6 / 2 * 0.5 = 1.5.
        /// </summary>
        public float calcTime(Vector3 from, Vector3 to) => Vector3.Distance(from, to) / distance * time;
    }
}
