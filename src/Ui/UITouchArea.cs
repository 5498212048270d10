/*
 * Converts the primary mouse button into press, drag, release and click callbacks for one area. On
 * frames with button activity, Update calls Hit. Hit either requires a topmost UI result named
 * "Touch" plus a physics hit on the region collider, or, with no collider, uses the flag kept by
 * the pointer handlers. Once the pointer travels farther than dragDistance, the gesture becomes a
 * drag and can no longer click. A frame with two or more touches suspends processing until all
 * touches end. ResetDragging lets outside code clear the gesture state.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Ui
{
    public class UITouchArea : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
    {
        public Action<Vector2> onPress;

        public Action<Vector2> onDrag;

        public Action<Vector2> onRelease;

        public Action<Vector2> onClick;

        /// <summary>
        /// Becomes true when movement since the press exceeds dragDistance, and prevents onClick at
        /// release.
        /// </summary>
        private bool drag;

        /// <summary>
        /// Stays true once any frame of the gesture hits the area, until a drag, a second touch or
        /// the release clears it; onClick needs it.
        /// </summary>
        private bool hits;

        private bool mouseDown;

        /// <summary>
        /// The peak distance from previous during the gesture. Because previous follows the pointer
        /// while dragging, this is a maximum and not an accumulated path.
        /// </summary>
        private float distance;

        /// <summary>
        /// Value given to onRelease and onClick, and to onPress with sendDelta: the world hit point
        /// from the physics raycast, or the screen position recorded in OnPointerDown when there is
        /// no collider.
        /// </summary>
        private Vector3 touch;

        private Vector3 previous;

        [SerializeField] private float dragDistance = 12.0f;

        [SerializeField] private Collider region;

        /// <summary>
        /// On: press and release report touch and drag reports screen deltas. Off: press and drag
        /// report local RectTransform coordinates.
        /// </summary>
        [SerializeField] private bool sendDelta = true;

        private EventSystem eventSystem;

        private bool doubleTouch;

        private RectTransform rectTransform;

        private void Start()
        {
            // Overwrites the serialized region with this object's own collider, possibly null; use
            // SetCollider afterwards to target another collider.
            region = GetComponent<Collider>();
            rectTransform = GetComponent<RectTransform>();
            eventSystem = EventSystem.current;
        }

        public void SetCollider(Collider collider)
        {
            region = collider;
        }

        /// <summary>
        /// Clears the drag, pointer-down and two-touch flags; hits and distance are left unchanged.
        /// </summary>
        public void ResetDragging()
        {
            drag = false;
            mouseDown = false;
            doubleTouch = false;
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
                    // Any other UI element on top stops the physics raycast, so the area only
                    // reacts where the "Touch" object is uppermost.
                    if (results[0].gameObject.name.Equals("Touch"))
                    {
                        var ray = Camera.main.ScreenPointToRay(Input.mousePosition);
                        if (Physics.Raycast(ray, out var hit) && hit.transform.gameObject == region.gameObject)
                        {
                            touch = hit.point;
                            return true;
                        }
                    }
                }
            }
            else
            {
                // With no collider, hitting depends on the pointer handlers, which only run if
                // this object gets UI pointer events.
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

                if (!sendDelta)
                {
                    // The local point is filled in only when sendDelta is off; otherwise
                    // coordinate stays at zero.
                    RectTransformUtility.ScreenPointToLocalPointInRectangle(
                        rectTransform, Input.mousePosition, Camera.main, out coordinate);
                }
            }
            else
            {
                mouseDown = false;
            }

            // A frame with two or more touches makes every following frame return here until no
            // touches remain, so no new gesture starts while one finger is still down.
            if (doubleTouch && Input.touchCount != 0)
            {
                return;
            }

            doubleTouch = Input.touchCount > 1;

            // hits is sticky across the frames of one gesture but drops as soon as two touches are
            // present.
            hits = (hits || hitable) && Input.touchCount < 2;

            if (Input.GetMouseButtonDown(0) && hitable)
            {
                // The origin is stored in the space the callbacks use: screen pixels with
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
                    // Example with dragDistance 12: pressing at (200,50) and moving to (208,50)
                    // gives distance 8, so no drag yet; moving on to (214,50) gives 14, and
                    // dragging begins.
                    distance = Mathf.Max(Vector2.Distance(previous, Input.mousePosition), distance);
                }
                else
                {
                    distance = Mathf.Max(Vector2.Distance(previous, coordinate), distance);
                }

                if (distance > dragDistance)
                {
                    // A drag needs fewer than two touches, but hits is cleared regardless, so the
                    // click is cancelled in both cases.
                    drag = Input.touchCount < 2;
                    hits = false;
                }

                if (drag && Input.touchCount < 2 && onDrag != null)
                {
                    if (sendDelta)
                    {
                        // Sends the movement since the last drag frame and then moves previous
                        // forward. In the example above, the first event is (14,0) and later
                        // events are per-frame steps.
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

            // Release fires on every button-up that the two-touch guard does not skip, even if the
            // press started elsewhere, and it always passes touch rather than coordinate.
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
