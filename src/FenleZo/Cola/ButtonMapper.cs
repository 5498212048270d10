/*
 * Turns the Value of a Button on the same object into two events. OnClick fires when the value
 * becomes non-zero, and OnClickOff fires when it returns to 0. isClicked holds the last state, so
 * each change fires once however long the button is held.
 */
using Abandoned.Cola;
using UnityEngine;
using UnityEngine.Events;

namespace FenleZo.Cola
{
    public class ButtonMapper : MonoBehaviour
    {
        public UnityEvent OnClick;
        public UnityEvent OnClickOff;

        Button button;
        bool isClicked;

        void Start()
        {
            button = GetComponent<Button>();
        }

        void Update()
        {
            // Release is checked first. Since each branch changes isClicked, at most one event
            // fires per frame.
            if(button && button.Value == 0 && isClicked)
            {
                isClicked = false;
                OnClickOff.Invoke();
            }

            if (button && button.Value != 0 && !isClicked)
            {
                isClicked = true;
                OnClick.Invoke();
            }
        }
    }
}
