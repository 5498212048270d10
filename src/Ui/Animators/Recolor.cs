/*
 * Tweens a set of UI graphics between paired colors with DOTween. Play moves each graphic from its
 * from color to its to color, and Reverse moves it back. Each call snaps every graphic to its
 * start color and starts all of its tweens together in one sequence. The matching UnityEvent is
 * appended to that sequence, so it fires after the tweens finish.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Ui.Animators
{
    public class Recolor : MonoBehaviour
    {
        /// <summary>
        /// graphics, from and to are indexed together, so from and to need at least as many entries
        /// as graphics.
        /// </summary>
        [SerializeField] private MaskableGraphic[] graphics;

        [SerializeField] private Color[] from;

        [SerializeField] private Color[] to;

        [SerializeField] private UnityEvent onPlay;

        [SerializeField] private UnityEvent onReverse;

        /// <summary>
        /// appear and disappear are the tween lengths in seconds for Play and Reverse.
        /// </summary>
        [SerializeField] private float appear = 1.0f;

        [SerializeField] private float disappear = 1.0f;

        [SerializeField] private Ease easeIn = Ease.OutSine;

        [SerializeField] private Ease easeOut = Ease.OutSine;

        [SerializeField] private bool playOnEnable = true;

        private void OnEnable()
        {
            // Each enable restarts the animation from the from colors.
            if (playOnEnable) Play();
        }

        public void Play()
        {
            var sequence = DOTween.Sequence();
            for (int i = 0, l = graphics.Length; i < l; i++)
            {
                // DOKill stops any tween still running on the graphic, so a Reverse called during
                // Play takes over cleanly instead of competing with it.
                graphics[i].DOKill();
                graphics[i].color = from[i];

                // Inserting every tween at time 0 runs them in parallel, so the sequence lasts
                // appear seconds.
                sequence.Insert(0.0f, graphics[i].DOColor(to[i], appear).SetEase(easeIn));
            }

            sequence.Play();
            sequence.SetAutoKill();
            // The callback goes at the end of the sequence, so onPlay fires once the color tweens
            // are done.
            if (onPlay != null) sequence.AppendCallback(onPlay.Invoke);
        }

        public void Reverse()
        {
            var sequence = DOTween.Sequence();
            for (int i = 0, l = graphics.Length; i < l; i++)
            {
                graphics[i].DOKill();
                graphics[i].color = to[i];

                // Mirrors Play with the colors swapped, using disappear and easeOut.
                sequence.Insert(0.0f, graphics[i].DOColor(from[i], disappear).SetEase(easeOut));
            }

            sequence.Play();
            sequence.SetAutoKill();
            if (onReverse != null)
                sequence.AppendCallback(onReverse.Invoke);
        }
    }
}
