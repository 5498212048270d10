/*
 * Positions and animates an inventory icon relative to the RectTransform of its cell. Initialize
 * caches the cell rect, the icon's own rect and its Image, and has to come before Set, Reposition
 * or the refresh methods. Move turns a world point into viewport coordinates and scales them by
 * the canvas size plus a mask offset to get an anchored position. Reposition brings the icon back
 * to its cell, snapping when it is close and tweening when it is farther away.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace Abandoned.Items
{
    public class ItemView : MonoBehaviour
    {
        RectTransform _cell;
        RectTransform _rectangle;
        Image _image;
        /// <summary>
        /// World position at which the current return tween began; DoMove interpolates from here.
        /// </summary>
        Vector3 _start;

        public void Initialize(RectTransform cell)
        {
            _cell = cell;
            _rectangle = GetComponent<RectTransform>();
            _image = GetComponent<Image>();
        }

        public void UnderTransform(Transform parent)
        {
            // The parent must have a child named Overlay, and the icon is placed under it with its
            // local layout kept.
            transform.SetParent(parent.Find("Overlay"), false);
        }

        public void Set()
        {
            gameObject.SetActive(true);
            _rectangle.position = _cell.position;
        }

        public void Set(Vector2 position)
        {
            Move(position);
        }

        public void Move(Vector2 position)
        {
            // Uses the camera tagged MainCamera; for example, viewport (0.5, 0.25) on a canvas
            // whose offsets add up to 1920 by 1080, with mask offsetMax (20, 30), gives anchored
            // position (980, 300).
            var viewportPoint = Camera.main.WorldToViewportPoint(position);
            Canvas rootCanvas = GetComponentInParent<Canvas>();
            RectTransform canvasRect = rootCanvas.GetComponent<RectTransform>();
            // The grandparent, the object above Overlay, provides the mask offset added to both
            // axes.
            RectTransform maskRect = transform.parent.parent.GetComponent<RectTransform>();
            _rectangle.anchoredPosition = new Vector2((Mathf.Abs(canvasRect.offsetMax.x) + Mathf.Abs(canvasRect.offsetMin.x)) * viewportPoint.x + Mathf.Abs(maskRect.offsetMax.x), (Mathf.Abs(canvasRect.offsetMax.y) + Mathf.Abs(canvasRect.offsetMin.y)) * viewportPoint.y + Mathf.Abs(maskRect.offsetMax.y));
            gameObject.SetActive(true);
        }

        public void MoveAnotherWay(Vector3 position)
        {
            transform.position = position;
        }

        public void Clear()
        {
            _image.sprite = null;
            gameObject.SetActive(false);
        }

        public void OnFront()
        {
            transform.SetAsLastSibling();
        }

        public void EnableRaycast()
        {
            _image.raycastTarget = true;
        }

        public void DisableRaycast()
        {
            _image.raycastTarget = false;
        }

        public void RefreshEmpty()
        {
            gameObject.SetActive(false);
        }

        public void RefreshNotEmpty(Sprite sprite)
        {
            EnableRaycast();
            _image.sprite = sprite;
        }

        public void Reposition()
        {
            // The distance is measured between anchored positions, but the tween that follows
            // moves world positions.
            var distance = (_cell.anchoredPosition - _rectangle.anchoredPosition).magnitude;
            if (distance > 0.25f)
            {
                // Kills any earlier move on this rect, which includes the virtual float below,
                // since it is targeted at the rect as well.
                _rectangle.DOKill();
                _start = _rectangle.position;
                // Duration grows with distance: 400 units gives 0.2 + 0.1 = 0.3 seconds.
                _rectangle.DOMove(_cell.position, 0.2f + distance * 0.00025f);
                // Lerps toward the cell's current position each frame, so it still lands if the
                // cell moves mid-tween; targeted at the rect so the next DOKill stops it too.
                DOVirtual.Float(0, 1, 0.2f + distance * 0.00025f, DoMove).SetTarget(_rectangle);
            }
            else
            {
                // Within 0.25 units the icon snaps into place with no tween.
                _rectangle.position = _cell.position;
            }
        }

        private void DoMove(float delta)
        {
            _rectangle.position = Vector3.Lerp(_start, _cell.position, delta);
        }

        public void Select()
        {
            // A 1.5x scale marks the icon as picked up while it is dragged.
            transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);
        }

        public void Deselect()
        {
            transform.localScale = new Vector3(1, 1, 1);
        }
    }
}
