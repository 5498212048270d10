/*
 * Creates a child copy of prefab every time the object is enabled during play, except the first
 * time, and destroys that copy when the object is disabled.
 */
using UnityEngine;

namespace FenleZo
{
    public class SpriteHelper : MonoBehaviour
    {
        public GameObject prefab;

        private GameObject spriteObject;
        /// <summary>
        /// False until the first enable in play mode, which only sets this flag. Only the second
        /// and later enables create a copy.
        /// </summary>
        private bool isSecondEnable;

        void OnEnable()
        {
            if (Application.isPlaying)
            {
                if (isSecondEnable == false)
                {
                    isSecondEnable = true;
                    return;
                }

                if (prefab == null)
                {
                    return;
                }

                // The copy is parented here, and its local position and scale are reset so it sits
                // at this object's origin at unit scale.
                spriteObject = Instantiate(prefab, transform, false);
                spriteObject.transform.localPosition = Vector3.zero;
                spriteObject.transform.localScale = Vector3.one;
            }
        }

        void OnDisable()
        {
            if (Application.isPlaying)
            {
                // After the first enable, spriteObject is still null, so the first disable has
                // nothing to destroy.
                if (spriteObject != null)
                {
                    DestroyImmediate(spriteObject);
                }
            }
        }
    }
}
