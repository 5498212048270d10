/*
 * Slides a RectTransform between an open and a hidden anchored position with DOTween and tracks
 * which state it reached. Initialize takes the current anchored position as open, adds the hidden
 * offset to get the hidden position, and marks the shelf open, so it must run while the shelf sits
 * in its open layout. Apart from Initialize and a forced Show, IsOpen changes only when a tween
 * completes. Callers therefore use IsTweening to avoid starting overlapping moves.
 */
using UnityEngine;
using DG.Tweening;
using Zenject;

namespace Abandoned.Items.Views
{
    public class ShelfView : MonoBehaviour
    {
        private RectTransform _rect;
        private AnimationEasedSettings _animation;
        private Vector2 _opened;
        private Vector2 _hidden;

        Vector2 openedVect;
        Vector2 hiddenVect;

        private void Awake()
        {
            _rect = GetComponent<RectTransform>();
        }

        public bool IsOpen { get; private set; }
        /// <summary>
        /// Reads false while the object is inactive in the hierarchy, even if a tween on the rect
        /// still exists.
        /// </summary>
        public bool IsTweening => gameObject.activeInHierarchy && DOTween.IsTweening(_rect);

        public void Initialize(Vector2 opened, Vector2 hidden, AnimationEasedSettings settings)
        {
            _opened = opened;
            _hidden = hidden;

            _rect = GetComponent<RectTransform>();

            openedVect = _rect.anchoredPosition;
            // Example: anchored position (0, 50) with hidden offset (0, -100) gives a hidden
            // position of (0, -50).
            hiddenVect = _rect.anchoredPosition + hidden;

            _animation = settings;

            IsOpen = true;
        }

        public void Show(bool force = false)
        {
            // Clearing IsOpen makes the open tween run even when the shelf already counts as open.
            if (force)
                IsOpen = false;

            // An inactive shelf neither moves nor changes state.
            if (gameObject.activeInHierarchy && !IsOpen)
                _rect.DOAnchorPos(openedVect, _animation.Duration)
                    .SetEase(_animation.Ease)
                    .SetDelay(_animation.Delay)
                    .OnComplete(() =>
                    {
                        IsOpen = true;
                    });
        }

        public void Hide()
        {
            // Hack for correct size calculation, ShelfView should be activated for GetComponent
            gameObject.SetActive(true);

            // Even after SetActive(true), activeInHierarchy stays false if a parent is inactive,
            // and then nothing moves.
            if (gameObject.activeInHierarchy && IsOpen)
                _rect.DOAnchorPos(hiddenVect, _animation.Duration)
                    .SetEase(_animation.Ease)
                    .SetDelay(_animation.Delay)
                    .OnComplete(() => IsOpen = false);
        }
    }
}
