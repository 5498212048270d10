/*
 * Each physics step, copies a condition into a target. When the condition holds, the target is set
 * to value. Otherwise, if bothSideSetter is on, the target gets the opposite of value.
 */
using Abandoned.Cola;
using UnityEngine;

namespace FenleZo.Cola
{
    public class ValueSetter : MonoBehaviour
    {
        public AbstractValue condition;
        public bool invertCondition;
        public AbstractValue target;
        public int value;

        [Tooltip("Set target to value when condition is valid and vise versa")]
        public bool bothSideSetter = true;

        public bool isConditionTrue
        {
            get
            {
                // A condition value counts as true when non-zero, or when zero if invertCondition
                // is set.
                return invertCondition ? (condition.Value == 0) : (condition.Value != 0);
            }
        }

        void FixedUpdate()
        {
            // Does nothing until both condition and target are assigned.
            if(!condition)
            {
                return;
            }
            if(!target)
            {
                return;
            }

            if (isConditionTrue)
            {
                target.Value = value;
            }
            else
            {
                if(bothSideSetter)
                {
                    // The opposite is 0 when value is 1 and 1 for any other value, so a value of 0
                    // or 5 gives 1 here.
                    target.Value = value == 1 ? 0 : 1;
                }
            }
        }
    }
}
