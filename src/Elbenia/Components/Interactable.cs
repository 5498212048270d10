/*
 * Abstract component base that stores a pressed flag; Set writes the flag and Interacting reads
 * it.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace Elbenia.Components
{
    public abstract class Interactable : MonoBehaviour
    {
        protected bool pressed;

        public bool Interacting()
        {
            return pressed;
        }

        public void Set(bool value)
        {
            pressed = value;
        }
    }
}
