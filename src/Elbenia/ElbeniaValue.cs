/*
 * Serializable value stored as a normalized position, distance, clamped to 0..1 inside a min..max
 * range. Real converts between that position and the real scale. The field length caches max - min
 * for the inverse conversion, and every path in the class that changes min or max calls
 * Recalculate so the cache stays current.
 */
using System;
using UnityEngine;


namespace Elbenia
{
    [Serializable]
    public class ElbeniaValue
    {
        public const float
            MAX = 1.0f,
            MIN = 0.0f;

        /// <summary>
        /// Normalized position within the range, kept between MIN and MAX by the setter of Value.
        /// </summary>
        [SerializeField] private float distance;

        [SerializeField] private float min;

        /// <summary>
        /// Cached max - min, kept at a magnitude of 0.01 or more by Recalculate; only the setter of
        /// Real uses it, as the divisor.
        /// </summary>
        [SerializeField] private float length;

        [SerializeField] private float max = MAX;

        /// <summary>
        /// Defaults to position 0 in the range 0..1.
        /// </summary>
        public ElbeniaValue()
        {
            Set(0, 0, 1);
        }

        public ElbeniaValue(float value, float min, float max)
        {
            Set(value, min, max);
        }

        public float Min
        {
            get => min;
            set
            {
                min = value;
                Recalculate();
            }
        }

        public float Max
        {
            get => max;
            set
            {
                max = value;
                Recalculate();
            }
        }

        private void Recalculate()
        {
            length = max - min;

            // Stops the setter of Real from dividing by zero or a tiny number. For example, min =
            // max = 5 gives length 0.01, and a small negative length such as -0.005 also becomes
            // +0.01.
            if (Math.Abs(length) < 0.01f)
            {
                length = 0.01f;
            }
        }

        public float Value
        {
            get => distance;
            // Clamps to 0..1, so 1.4 is stored as 1 and -0.2 as 0.
            set => distance = Math.Min(MAX, Mathf.Max(MIN, value));
        }

        public float Real
        {
            // Uses max - min directly rather than length, so a degenerate range returns min. For
            // example, distance 0.5 in 2..6 gives 2 + 0.5 * 4 = 4.
            get => min + distance * (max - min);
            // Inverse of the getter, clamped through Value: real 5 in 2..6 gives (5 - 2) / 4 =
            // 0.75, while real 10 gives 2, which is stored as 1.
            set => Value = (value - min) / length;
        }

        public void Set(float value, float min, float max)
        {
            // Setting Value first is fine, because the clamp does not depend on min or max.
            Value = value;
            this.min = min;
            this.max = max;
            Recalculate();
        }

        /// <summary>
        /// Copies the position and range from another instance and rebuilds length rather than
        /// copying it.
        /// </summary>
        public void Set(ElbeniaValue elbeniaValue)
        {
            Value = elbeniaValue.Value;
            min = elbeniaValue.Min;
            max = elbeniaValue.Max;
            Recalculate();
        }
    }
}
