using UnityEngine;

namespace Abandoned.Puzzles.TA1000.Tbt12
{
  public class Stick : MonoBehaviour
  {
    private Transform _transform;

    [SerializeField] private Vector3 _from;
    [SerializeField] private Vector3 _to;

    private void Awake()
    {
      _transform = transform;
    }

    // Places it between the two local positions by the 0..1 value.
    public void Set(float value)
    {
      _transform.localPosition = Vector3.Lerp(_from, _to, value);
    }
  }
}
