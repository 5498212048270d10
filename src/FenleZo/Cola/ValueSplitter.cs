/*
 * Each physics step, spreads a source number over a row of 0 or 1 outputs, like a bar: output i is
 * 1 when the source is at least i+1.
 */
using UnityEngine;

namespace FenleZo.Cola
{
    public class ValueSplitter : MonoBehaviour
    {
        public ValueContainer sourceValue;
        public ValueContainer[] splittedValues;

        void FixedUpdate()
        {
            SplitValue();
        }

        private void SplitValue()
        {
            for(int i=0; i< splittedValues.Length; i++)
            {
                // For example, a source of 2.5 with four outputs gives 1, 1, 0, 0. A source of 0
                // or less clears them all.
                if(sourceValue.value >= i+1)
                {
                    splittedValues[i].value = 1;
                }
                else
                {
                    splittedValues[i].value = 0;
                }
            }
        }
    }
}
