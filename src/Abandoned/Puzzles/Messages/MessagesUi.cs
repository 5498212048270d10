/*
 * A message popup whose buttons are AbstractValue controls, read once per frame instead of raising
 * events. Open fades an overlay in to 40 percent black and plays a sound; Close fades it out and
 * deactivates the object when the fade finishes. Update ignores the controls while the overlay is
 * fading. When a control's Value comes within 0.1 of 1, Update runs the callback given to Listen
 * and sets that control back to 0.
 */
using System;
using Abandoned.Cola;
using DG.Tweening;
using TMPro;
using UnityEngine;

namespace Abandoned.Puzzles.Messages
{
  public class MessagesUi : AbstractValue
  {
    [SerializeField, Header("Elements")] private SpriteRenderer _overlay;
    [SerializeField] private TextMeshPro _message;
    [SerializeField, Header("Controls")] private AbstractValue _next;
    [SerializeField] private AbstractValue _previous;
    [SerializeField] private AbstractValue _close;

    [SerializeField, Header("Common sounds")]
    private AudioSource _soundOpen;

    [SerializeField] private AudioSource _soundClose;
    [SerializeField] private AudioSource soundClick;
    private double _value;
    
    [SerializeField,Header("Animation")]
    private float _duration = 0.5f;

    private Action _onClose;
    private Action _onNext;
    private Action _onPrevious;


    public override double Value
    {
      get { return _value; }
      set
      {
        _value = value;
        // Each assignment reports this component to SaveValue.
        SaveValue.Fire(this);
      }
    }

    public void Listen(Action onNext, Action onPrevious, Action onClose)
    {
      _onClose = onClose;
      _onNext = onNext;
      _onPrevious = onPrevious;
    }

    public void Open()
    {
      gameObject.SetActive(true);
      // Clearing the close control stops a leftover press from closing the popup on the first
      // frame.
      _close.Value = 0.0;
      _overlay.color = new Color(0, 0, 0, 0);
      // The fade-in takes 90 percent of the duration, 0.45 seconds with the default 0.5.
      _overlay.DOColor(new Color(0,0,0,0.4f), _duration * 0.9f);
      if (_soundOpen != null)
      {
        _soundOpen.Play();
      }
    }

    public void Set(string text)
    {
      _message.SetText(text);
    }

    public void Close()
    {
      // The fade-out takes half the duration, 0.25 seconds by default, and the object is
      // deactivated only when it ends.
      var time = _duration * 0.5f;
      _overlay.DOColor(new Color(0, 0, 0, 0), time).OnComplete(Deactivate);
      _close.Value = 0.0;
      _soundClose.Play();
    }

    public void SetPrevious(bool state)
    {
      _previous.gameObject.SetActive(state);
      // The click sound plays on every call, so each Refresh in the controller produces it twice,
      // once for each control.
      soundClick.Play();
    }

    public void SetNext(bool state)
    {
      _next.gameObject.SetActive(state);
      soundClick.Play();
    }

    private void Deactivate()
    {
      gameObject.SetActive(false);
    }

    private void Update()
    {
      if (DOTween.IsTweening(_overlay)) return;
      // The close callback is invoked without a null check, so Listen has to run before the close
      // control can reach 1.
      if (Math.Abs(_close.Value - 1.0) < 0.1)
      {
        _onClose.Invoke();
        _close.Value = 0.0;
      }

      if (_onNext != null && Math.Abs(_next.Value - 1.0) < 0.1)
      {
        _onNext.Invoke();
        _next.Value = 0.0;
      }

      if (_onPrevious != null && Math.Abs(_previous.Value - 1.0) < 0.1)
      {
        _onPrevious.Invoke();
        _previous.Value = 0.0;
      }
    }
  }
}
