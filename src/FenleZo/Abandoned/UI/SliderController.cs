/*
 * Shows a value from 0 to 1 as the fill amount of an image and steps it up or down by a fixed
 * delta.
 */
using UnityEngine;
using UnityEngine.UI;

namespace FenleZo.Abandoned.UI
{
    public class SliderController : MonoBehaviour
    {
        public Image sliderImage;
        /// <summary>
        /// Step used by Inc and Dec, as a fraction of a full fill.
        /// </summary>
        public float delta = 0.1f;

        public float Value
        {
            get
            {
                return sliderImage.fillAmount;
            }
            set
            {
                sliderImage.fillAmount = value;
            }
        }

        public void Dec()
        {
            sliderImage.fillAmount -= delta;
            // Held at the bottom. For example, a fill of 0.05 with delta 0.1 would give -0.05 and
            // is set to 0.
            if(sliderImage.fillAmount < 0)
            {
                sliderImage.fillAmount = 0;
            }
        }

        public void Inc()
        {
            sliderImage.fillAmount += delta;
            // Held at the top, so 0.95 plus 0.1 gives 1 and not 1.05.
            if (sliderImage.fillAmount > 1)
            {
                sliderImage.fillAmount = 1;
            }
        }
    }
}
