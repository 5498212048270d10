/*
 * Loops through sprite frames at eight per second by advancing a fractional counter and wrapping
 * it by the frame count; after 1.3 seconds it shows frame 10 modulo the count.
 */
using UnityEngine;

namespace Abandoned.Puzzles.TA1000.Tbt12
{
  public class GearSide : MonoBehaviour
  {
    [SerializeField] private Sprite[] _frames;
    private SpriteRenderer _renderer;
    private float _frame;

    private void Awake()
    {
      _renderer = GetComponent<SpriteRenderer>();
    }

    private void Update()
    {
      _frame += Time.deltaTime * 8.0f;
      _renderer.sprite = _frames[Mathf.FloorToInt(_frame) % _frames.Length];
    }
  }
}
