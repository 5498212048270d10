/*
 * Component that holds a serialized array of AbstractValue entries.
 */
using UnityEngine;

namespace Calnevia.Core
{
    public class ValueBoard : MonoBehaviour
    {
        [SerializeField]
        private AbstractValue[] values;
    }
}
