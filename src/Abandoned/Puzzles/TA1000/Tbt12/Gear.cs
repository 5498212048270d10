/*
 * Sets the object's local Z rotation to the given angle in degrees, replacing the previous angle
 * rather than adding to it.
 */
using UnityEngine;

namespace Abandoned.Puzzles.TA1000.Tbt12
{
  public class Gear : MonoBehaviour
  {
    private Transform _transform;

    [SerializeField] public float Multiplier = 1.0f;

    private void Awake()
    {
      _transform = transform;
    }

    public void Rotate(float value)
    {
      _transform.localEulerAngles = new Vector3(0, 0, value);
    }
  }
}
