/*
 * A double value that AddValue can step by a whole number, with optional wrap-around between
 * minValue and maxValue when cycleValue is set.
 */
using Abandoned.Cola;
using UnityEngine;

namespace FenleZo.Cola
{
    public class ValueContainer : AbstractValue
    {
        public double value;

        [Header("Value cycle params")]
        public bool cycleValue;
        public double minValue;
        public double maxValue;

        public override double Value { get => value; set => this.value = value; }

        /// <summary>
        /// With cycleValue set, passing one end moves the value to the other end. For example, with
        /// min 0 and max 3, 3 plus 1 gives 0 and 0 minus 1 gives 3. Without cycleValue the value is
        /// not limited.
        /// </summary>
        public void AddValue(int delta)
        {
            value += delta;

            if(cycleValue)
            {
                if (value < minValue)
                {
                    value = maxValue;
                }

                if (value > maxValue)
                {
                    value = minValue;
                }
            }
        }
    }
}
