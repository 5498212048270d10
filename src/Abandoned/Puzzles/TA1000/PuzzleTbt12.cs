/*
 * Animates a mechanism of springs, tumblers, sticks and two gear trains from one oscillating value
 * each frame. Update advances a phase by 2.5 per second and maps its sine into the range 0 to 1,
 * and that value drives every part. Opposite sticks get the complement, so they move against each
 * other. GearConnection sets each gear's angle from the value, a per-gear multiplier and 90
 * degrees, and alternates direction along the chain the way meshing gears turn.
 */
using Abandoned.Puzzles.TA1000.Tbt12;
using System.Collections.Generic;
using UnityEngine;

namespace Abandoned.Puzzles.TA1000
{
  public class PuzzleTbt12 : MonoBehaviour
  {
    [SerializeField, Header("GearsAndSprings")]
    private Tumbler _tumblerHorizontal;

    [SerializeField] private GearWithSpring _gearLeft;
    [SerializeField] private GearWithSpring _gearRight;
    [SerializeField] private Tumbler _tubmlerVertical;
    [SerializeField] private GearWithSpring _gearTop;
    [SerializeField] private GearWithSpring _gearBottom;
    [SerializeField, Header("Sticks")] private Stick _stickLeft;
    [SerializeField] private Stick _stickRight;
    [SerializeField] private Stick _stickTop;
    [SerializeField] private Stick _stickBottom;
    [SerializeField, Header("Gears")] private Gear _gearLarge;
    [SerializeField] private Gear _gearMiddle;
    [SerializeField] private Gear _gearLittleTop;
    [SerializeField] private Gear _gearLittleBottom;
    [SerializeField] private Gear _gearHandleTop;
    [SerializeField] private Gear _gearHandleBottom;
    /// <summary>
    /// The two chains share the middle and large gears and differ only in their handle and little
    /// gears.
    /// </summary>
    private GearConnection _topChain;
    private GearConnection _bottomChain;
    private float _value;

    private void Start()
    {
      _topChain = new GearConnection();
      _topChain.Add(_gearHandleTop, 1.00f);
      _topChain.Add(_gearLittleTop, 0.75f);
      _topChain.Add(_gearMiddle, 0.40f);
      _topChain.Add(_gearLarge, 0.075f);

      _bottomChain = new GearConnection();
      _bottomChain.Add(_gearHandleBottom, 1.00f);
      _bottomChain.Add(_gearLittleBottom, 0.75f);
      _bottomChain.Add(_gearMiddle, 0.40f);
      _bottomChain.Add(_gearLarge, 0.075f);
    }

    private void Update()
    {
      // The phase grows without limit; one full swing takes 2π / 2.5, about 2.5 seconds.
      _value += Time.deltaTime * 2.5f;
      // Maps the sine from -1..1 onto 0..1.
      var value = (1.0f + Mathf.Sin(_value)) / 2.0f;

      _gearLeft.Squize(value);
      // For inputs 0..1, the double sine gives rotations from 0 to about 0.75.
      _gearLeft.Rotate(Mathf.Sin(Mathf.Sin(value)));
      _gearRight.Squize(value);
      _gearRight.Rotate(Mathf.Sin(Mathf.Sin(value)));
      _gearTop.Squize(value);
      _gearTop.Rotate(Mathf.Sin(Mathf.Sin(value)));
      _gearBottom.Squize(value);
      _gearBottom.Rotate(Mathf.Sin(Mathf.Sin(value)));

      _tubmlerVertical.Set(value);
      _tumblerHorizontal.Set(value);

      _stickLeft.Set(value);
      _stickRight.Set(1.0f - value);
      _stickTop.Set(value);
      _stickBottom.Set(1.0f - value);

      // The bottom chain runs after the top one, so its angles stay on the shared gears.
      _topChain.Rotate(value);
      _bottomChain.Rotate(value);
    }

    private class GearConnection
    {
      private readonly List<Gear> _gears = new List<Gear>();
      private readonly List<float> _multiplier = new List<float>();

      public void Add(Gear gear, float multiplier)
      {
        _gears.Add(gear);
        _multiplier.Add(multiplier);
      }

      public void Rotate(float value)
      {
        // Each gear's angle is set outright on every call and does not build up over frames.
        for (int i = 0; i < _gears.Count; i++)
        {
          // With value 1: the handle gets +90 degrees, the little gear -67.5, the middle gear +36
          // and the large gear -6.75.
          _gears[i].Rotate(value * _multiplier[i] * ((i % 2 == 0) ? 1.0f : -1.0f) * 90.0f);
        }
      }
    }
  }
}
