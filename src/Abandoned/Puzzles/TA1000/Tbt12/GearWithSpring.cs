/*
 * Poses a gear-and-spring visual: Squize sets the local scale and Rotate the local Z angle, both
 * on the transform cached in Awake.
 */
using UnityEngine;

namespace Abandoned.Puzzles.TA1000.Tbt12
{
  public class GearWithSpring : MonoBehaviour
  {
    private Transform _transform;

    [SerializeField] private Vector3 _scaleFrom = Vector3.one;
    [SerializeField] private Vector3 _scaleTo = Vector3.one;
    [SerializeField] public float Multiplier = 1.0f;

    private void Awake()
    {
      _transform = transform;
    }

    // Squeezes the spring between the two scales by the 0..1 value.
    public void Squize(float value)
    {
      _transform.localScale = Vector3.Lerp(_scaleFrom, _scaleTo, value);
    }

    public void Rotate(float value)
    {
      // X and Y are reset to 0; value 0.5 with Multiplier 360 gives 180 degrees.
      _transform.localEulerAngles = new Vector3(0, 0, value * Multiplier);
    }
  }
}
