/*
 * Turns the primary mouse button into press, drag, release and click callbacks for one area. Each
 * frame with button activity, Update asks Hit whether the pointer is over the area. Hit does this
 * either with a UI raycast whose topmost result must be named "Touch", followed by a physics
 * raycast onto the region collider, or, when there is no collider, with the pointer-down flag set
 * by the pointer handlers. Movement beyond dragDistance turns the gesture into a drag and cancels
 * the click. After any frame with two or more touches, frames are ignored until every touch ends.
 * sendDelta chooses between screen-space values and local RectTransform coordinates.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Ui
{
    /// <summary>
    /// ExecuteInEditMode makes Start and Update run in the editor too, so callbacks can fire
    /// outside play mode.
    /// </summary>
    [ExecuteInEditMode]
    public class TouchArea : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
    {
        public Action<Vector2> onPress;

        public Action<Vector2> onDrag;

        public Action<Vector2> onRelease;

        public Action<Vector2> onClick;

        /// <summary>
        /// Set once the pointer has moved more than dragDistance from previous; it blocks onClick
        /// on release.
        /// </summary>
        private bool drag;

        /// <summary>
        /// Records whether the current gesture hit the area on any frame. A drag or two or more
        /// touches clear it, and onClick requires it.
        /// </summary>
        private bool hits;

        private bool mouseDown;

        /// <summary>
        /// Largest distance from previous seen during the gesture. previous moves during a drag, so
        /// this is a running maximum rather than the total path length.
        /// </summary>
        private float distance;

        /// <summary>
        /// Passed to onRelease and onClick, and to onPress when sendDelta is on. It holds the
        /// world-space physics hit point, or the screen position from OnPointerDown when there is
        /// no collider.
        /// </summary>
        private Vector3 touch;

        private Vector3 previous;

        [SerializeField] private float dragDistance = 12.0f;

        [SerializeField] private Collider region;

        public bool sendDelta = true;

        private EventSystem eventSystem;

        private RectTransform rectTransform;

        private bool doubleTouch;

        private void Start()
        {
            // Replaces any serialized region with this object's own collider, which may be null;
            // call SetCollider after Start to use a different one.
            region = GetComponent<Collider>();
            rectTransform = GetComponent<RectTransform>();
            eventSystem = EventSystem.current;
        }

        public void SetCollider(Collider collider)
        {
            region = collider;
        }

        private bool Hit()
        {
            if (region != null)
            {
                var pointer = new PointerEventData(eventSystem);
                pointer.position = Input.mousePosition;

                var results = new List<RaycastResult>();
                eventSystem.RaycastAll(pointer, results);

                if (results.Count > 0)
                {
                    // The physics raycast runs only when the topmost UI result is named "Touch",
                    // so any other UI element above the area blocks hits.
                    if (results[0].gameObject.name.Equals("Touch"))
                    {
                        var ray = Camera.main.ScreenPointToRay(Input.mousePosition);
                        if (Physics.Raycast(ray, out var hit))
                        {
                            if (hit.transform.gameObject == region.gameObject)
                            {
                                touch = hit.point;
                                return true;
                            }

                            return false;
                        }
                    }
                }
            }
            else
            {
                // Without a collider, hit state comes from the pointer handlers, which only run
                // when this object receives UI pointer events.
                return mouseDown;
            }

            return false;
        }

        public void OnPointerUp(PointerEventData eventData)
        {
            mouseDown = false;
        }

        public void OnPointerDown(PointerEventData eventData)
        {
            mouseDown = true;
            touch = eventData.position;
        }

        private void Update()
        {
            var hitable = false;
            var coordinate = new Vector2();

            if (Input.GetMouseButtonDown(0) || Input.GetMouseButton(0) || Input.GetMouseButtonUp(0))
            {
                hitable = Hit();

                // The local point is computed only when sendDelta is off; otherwise coordinate
                // stays at zero.
                if (!sendDelta)
                {
                    RectTransformUtility.ScreenPointToLocalPointInRectangle(
                        rectTransform, Input.mousePosition, Camera.main, out coordinate);
                }
            }
            else
            {
                mouseDown = false;
            }

            // After a frame with two or more touches, every frame returns here until touchCount
            // drops to 0, so lifting one finger does not start a new gesture.
            if (doubleTouch && Input.touchCount != 0)
            {
                return;
            }

            doubleTouch = Input.touchCount > 1;

            // Once any frame of the gesture hits, hits stays set, but a second touch clears it.
            hits = (hits || hitable) && Input.touchCount < 2;

            if (Input.GetMouseButtonDown(0) && hitable)
            {
                // The drag origin uses the same space the callbacks will use: screen pixels with
                // sendDelta, local coordinates without it.
                previous = sendDelta ? Input.mousePosition : (Vector3)coordinate;
                drag = false;
                distance = 0;

                if (onPress != null)
                {
                    if (sendDelta)
                    {
                        onPress.Invoke(touch);
                    }
                    else
                    {
                        onPress.Invoke(coordinate);
                    }
                }
            }

            if (Input.GetMouseButton(0) && hitable)
            {
                if (sendDelta)
                {
                    // Example with dragDistance 12: a press at (100,100) followed by a move to
                    // (105,100) gives distance 5 and no drag; a move to (115,100) gives 15, which
                    // starts the drag.
                    distance = Mathf.Max(Vector2.Distance(previous, Input.mousePosition), distance);
                }
                else
                {
                    distance = Mathf.Max(Vector2.Distance(previous, coordinate), distance);
                }

                if (distance > dragDistance)
                {
                    // A drag starts only with fewer than two touches, but hits is cleared either
                    // way, so no click follows.
                    drag = Input.touchCount < 2;
                    hits = false;
                }

                if (drag && Input.touchCount < 2 && onDrag != null)
                {
                    if (sendDelta)
                    {
                        // With sendDelta, onDrag receives the movement since the last drag frame,
                        // and previous then advances. In the example above, the first drag event
                        // is (15,0).
                        onDrag.Invoke(Input.mousePosition - previous);
                    }
                    else
                    {
                        onDrag.Invoke(coordinate);
                    }

                    if (sendDelta)
                    {
                        previous = Input.mousePosition;
                    }
                    else
                    {
                        previous = coordinate;
                    }
                }
            }

            // Release fires on every button-up that the two-touch guard does not skip, whether or
            // not the press began on this area, and it always passes touch rather than coordinate.
            if (Input.GetMouseButtonUp(0))
            {
                if (onRelease != null)
                {
                    onRelease.Invoke(touch);
                }

                if (hits && !drag && onClick != null)
                {
                    onClick.Invoke(touch);
                }

                hits = false;
                mouseDown = false;
            }
        }
    }
}
