/*
 * Serializable range check: In maps the value through curve and tests the result against the
 * inclusive from..to bounds, and Out negates In.
 */
using System;
using UnityEngine;

namespace Elbenia.Components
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
            // When including is false, the XOR inverts Between, so In becomes true outside the
            // range; with the defaults, 0.5 gives false when including and true otherwise.
            return Between(real) ^ !including;
        }

        public bool Between(float value) => value >= from && value <= to;

        public bool Epsilon(float value) => value <= Mathf.Abs(from - to);

        public bool Out(float value) => !In(value);
    }
}
