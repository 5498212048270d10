/*
 * Drives an inventory panel made of two sliding shelves, one for items and one for poach, plus a
 * toggle button that turns 180 degrees while open. Listen wires the button callbacks and also
 * initializes both shelves with their offsets and animation settings, which Open needs before it
 * can tween them. Open and Close play a sound, rotate the button and slide both shelves. A call
 * made while the item shelf is still tweening is ignored, unless Open is forced. ForceHide and
 * ForceShow switch the shelf objects on or off directly, with no tween and no change to their open
 * state.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Abandoned.Items
{
    public class InventoryView : FenleZo.Singleton<InventoryView>
    {
        /// <summary>
        /// Static copy of the inspector field isInverseOrder, assigned in Start so other code can
        /// read it without a reference to this instance.
        /// </summary>
        public static bool IsInverseOrder;
        [SerializeField] private RectTransform _button;
        [SerializeField] private RectTransform _poachButton;
        [SerializeField] private Abandoned.Items.Views.ShelfView _items;
        [SerializeField] private Abandoned.Items.Views.ShelfView _poach;
        [Zenject.Inject] private InventoryInstaller.Settings _settings;

        public bool isDefaultOpened;
        public bool isInverseOrder;

        public bool IsOpen => _items.IsOpen;
        public bool IsPoach => _poach.IsOpen;

        private void Start()
        {
            // A RectMask2D on the parent clips its children to the parent's rectangle, so a shelf
            // slid past that rectangle drops out of view.
            transform.parent.gameObject.AddComponent<RectMask2D>();
            IsInverseOrder = isInverseOrder;
        }

        public void Listen(UnityAction inventory, UnityAction poach)
        {
            _button.GetComponent<Button>().onClick.AddListener(inventory);
            if (_poachButton)
                _poachButton.GetComponent<Button>().onClick.AddListener(poach);

            // The items shelf hides by moving vertically, to Offset units below the position it
            // has now, while the poach shelf hides PoachOffset units to the left; each shelf takes
            // its current anchored position as its open one.
            _items.Initialize(new Vector2(0, _settings.Offset), new Vector2(0, _settings.Offset * -1f), _settings.Panel);
            _poach.Initialize(new Vector2(_settings.PoachOffset, 0), new Vector2(-_settings.PoachOffset, 0), _settings.Panel);
        }

        public void Unlisten()
        {
            _button.GetComponent<Button>().onClick.RemoveAllListeners();
            if (_poachButton)
                _poachButton.GetComponent<Button>().onClick.RemoveAllListeners();
        }

        public void Init()
        {
            // Hide starts the closing tweens, so a default open must be forced to get past the
            // IsTweening guard in Open.
            Hide();
            
            if(isDefaultOpened) 
                Open(true);
        }

        public void Hide()
        {
            // Hack for correct size calculation, InventoryView should be activated
            gameObject.SetActive(true);

            _items.Hide();
            _poach.Hide();
            _button.transform.eulerAngles = new Vector3(0, 0, 0);
        }

        public void Open(bool force = false)
        {
            // Without force, a click during a running shelf animation is dropped rather than
            // queued.
            if (!force && _items.IsTweening) return;

            Audio.AudioManager.Play(_settings.Open);
            _button.DORotate(new Vector3(0, 0, 180), _settings.Button.Duration).SetDelay(_settings.Button.Delay).SetEase(_settings.Button.Ease);
            _items.Show(force);
            _poach.Show(force);
        }

        public void Close()
        {
            if (_items.IsTweening) return;

            Audio.AudioManager.Play(_settings.Close);
            _button.DORotate(new Vector3(0, 0, 0), _settings.Button.Duration).SetDelay(_settings.Button.Delay).SetEase(_settings.Button.Ease);
            _items.Hide();
            _poach.Hide();
            ClosePoach();
        }

        public void OpenPoach()
        {
            // The poach shelf opens only while the item shelf is fully open and the poach shelf is
            // not already moving.
            if(_items.IsOpen && !_poach.IsTweening)
            {
                _poach.Show();
                Audio.AudioManager.Play(_settings.Open);
            }
        }

        public void ClosePoach()
        {
            if(!_poach.IsTweening)
            {
                _poach.Hide();
                Audio.AudioManager.Play(_settings.Close);
            }
        }

        public void ForceHide()
        {
            // Deactivating skips the shelves' tweens and leaves their IsOpen flags as they were.
            _poach.gameObject.SetActive(false);
            _items.gameObject.SetActive(false);
        }

        public void ForceShow()
        {
            _poach.gameObject.SetActive(true);
            _items.gameObject.SetActive(true);
        }
    }
}
