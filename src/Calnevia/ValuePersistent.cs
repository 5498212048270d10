/*
 * Component whose only data is a serialized name string.
 */
using UnityEngine;

namespace Calnevia
{
    public class ValuePersistent : MonoBehaviour
    {
        [SerializeField]
        private string name;
    }
} // namespace Calnevia
