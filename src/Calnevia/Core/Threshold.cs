/*
 * Serializable range test that runs a value through curve and checks whether the result lies
 * inside from..to, or outside it when including is off.
 */
using System;
using UnityEngine;

namespace Calnevia.Core
{
    [Serializable]
    public class Threshold
    {
        [Range(0.0f, 1.0f)]
        [SerializeField] public float from = 0.99f;

        [Range(0.0f, 1.0f)]
        [SerializeField] public float to = 1.0f;

        [SerializeField] public AnimationCurve curve = AnimationCurve.Linear(0, 0, 1, 1);

        [SerializeField] public bool including = true;

        public bool In(float value)
        {
            var real = curve.Evaluate(value);
            // XOR with !including flips Between when including is false: with the default 0.99..1
            // range and linear curve, In(0.995) is true when including and false when not.
            return Between(real) ^ !including;
        }

        public bool Between(float value) => value >= from && value <= to;

        /// <summary>
        /// Compares against the range width |from - to|, which is 0.01 by default, and does not use
        /// the curve.
        /// </summary>
        public bool Epsilon(float value) => value <= Mathf.Abs(from - to);

        public bool Out(float value) => !In(value);
    }
}
