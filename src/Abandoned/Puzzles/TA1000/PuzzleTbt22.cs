/*
 * A combination puzzle that records the order in which its buttons are pressed and checks that
 * order against Password when the lever is pulled. While the lever Value stays below 0.9 in
 * magnitude, CheckButtons plays press and release animations and writes each new press into the
 * first free slot of the order array. Once the lever reaches that threshold, one check plays the
 * fail or success lever animation. Complete then resets the buttons and lever after a failure, or
 * after success reveals the box and the hammer and disables the component.
 */
using System;
using Abandoned.Cola;
using Spine;
using Spine.Unity;
using UnityEngine;

namespace Abandoned.Puzzles.TA1000
{
  public class PuzzleTbt22 : MonoBehaviour
  {
    [SerializeField] private SkeletonAnimation[] _butons;
    /// <summary>
    /// Slot j holds the index of the j-th button pressed; -1 marks a free slot.
    /// </summary>
    private int[] _butonsOrder;
    private bool[] _butonsPressed;
    private Button[] _butonsValue;
    private readonly int[] Password = new int[] {0, 5, 8, 4, 2, 9, 7, 6, 1, 3};
    [SerializeField] private SkeletonAnimation _lever;
    private Button _leverButton;
    [SerializeField] private SkeletonAnimation _box;
    [SerializeField] private GameObject _hammer;

    private const string Press = "button_press";
    private const string Release = "button_release";
    private const string Fail = "lever_fail";
    private const string Success = "lever_sucsess";
    private const string Show = "box_release";
    private const string Released = "box_released";

    private void Start()
    {
      _butonsOrder = new int[_butons.Length];
      _butonsPressed = new bool[_butons.Length];
      _butonsValue = new Button[_butons.Length];
      for (int i = 0; i < _butons.Length; i++)
      {
        var skeleton = _butons[i];
        _butonsValue[i] = skeleton.GetComponent<Button>();
        _butonsOrder[i] = -1;
        _butonsPressed[i] = false;
      }

      _leverButton = _lever.GetComponent<Button>();

      _lever.state.Complete += Complete;
      _box.state.Complete += Complete;
    }

    /// <summary>
    /// Only the order and button values are cleared; on the next frame CheckButtons sees each
    /// still-pressed button drop to 0 and plays its release animation.
    /// </summary>
    private void Reset()
    {
      for (int i = 0; i < _butons.Length; i++)
      {
        _butonsOrder[i] = -1;
        _butonsValue[i].Value = 0;
      }
    }

    private void Update()
    {
      if (Math.Abs(_leverButton.Value) < 0.9f)

      {
        CheckButtons();
      }
      else
      {
        // The wait flag allows one check per pull and is cleared only after the fail animation
        // completes.
        if (!wait)
        {
          wait = true;
          var mismatch = false;
          // A slot still at -1 never matches, so every slot has to be filled, in the right order,
          // for success.
          for (int i = 0; i < _butonsOrder.Length; i++)
          {
            // Any step that differs from Password plays the fail animation.
            if (Password[i] != _butonsOrder[i])
            {
              mismatch = true;
              break;
            }
          }

          Play(_lever, mismatch ? Fail : Success);
        }
      }
    }

    private void CheckButtons()
    {
      // Buttons
      for (int i = 0; i < _butonsValue.Length; i++)
      {
        var button = _butonsValue[i];
        // Acts only on a change between the control's Value and the last recorded pressed state.
        if (button.Value > 0 != _butonsPressed[i])
        {
          _butonsPressed[i] = button.Value > 0;
          if (_butonsPressed[i])
          {
            Play(_butons[i], Press);
            for (int j = 0; j < _butonsOrder.Length; j++)
            {
              // A button pressed again after its release takes another slot; once every slot is
              // filled, further presses are not recorded.
              if (_butonsOrder[j] == -1)
              {
                _butonsOrder[j] = i;
                break;
              }
            }
          }
          else
          {
            Play(_butons[i], Release);
          }
        }
      }
    }

    private void Play(SkeletonAnimation skeletonAnimation, string value)
    {
      // Replaces whatever plays on track 0 and does not loop.
      skeletonAnimation.AnimationState.SetAnimation(0, value, false);
    }


    bool wait;

    private void Complete(TrackEntry trackentry)
    {
      if (trackentry.Animation.Name == Fail)
      {
        // Setting the lever back to 0 lets Update go back to reading the buttons.
        _leverButton.Value = 0;
        Reset();
        wait = false;
      }

      if (trackentry.Animation.Name == Success)
      {
        Play(_box, Show);
        // Disabling stops Update, but this handler stays subscribed, so the box's own completion
        // still reaches it.
        enabled = false;
      }

      if (trackentry.Animation.Name == Show)
      {
        _hammer.SetActive(true);
        // After the box finishes opening, the hammer appears and the box switches to its released
        // pose.
        Play(_box, Released);
      }
    }
  }
}
