// Stand-in for DOTween's scale tweens: the frame loop changes the transform's localScale over the
// duration and leaves it where it began. The ease curve is not applied.
using UnityEngine;

namespace DG.Tweening
{
    public enum Ease { InCirc, InOutFlash }

    public class Tween
    {
        readonly Transform target;
        readonly Vector3 start, amount;
        readonly float duration;
        readonly int vibrato;
        readonly bool shake, fadeOut;
        float elapsed;

        internal Tween(Transform target, Vector3 amount, float duration, int vibrato, bool shake, bool fadeOut)
        {
            this.target = target;
            start = target.localScale;
            // A new tween on a scale that is still moving takes over from the old one.
            foreach (var running in Engine.tweens.FindAll(t => t.target == target))
            {
                start = running.start;
                Engine.tweens.Remove(running);
            }
            (this.amount, this.duration, this.vibrato, this.shake, this.fadeOut) = (amount, duration, vibrato, shake, fadeOut);
            Engine.tweens.Add(this);
        }

        public Tween SetEase(Ease ease) => this;

        internal void Step(float deltaTime)
        {
            elapsed += deltaTime;
            if (!target || elapsed >= duration)
            {
                if (target)
                    target.localScale = start;
                Engine.tweens.Remove(this);
                return;
            }
            float progress = elapsed / duration, left = 1 - progress;
            float wave = shake ? Random.Range(-1f, 1f) * (fadeOut ? left : 1)
                               : System.MathF.Sin(progress * System.MathF.PI * (vibrato + 1)) * left;
            target.localScale = start + amount * wave;
        }
    }

    public static class ShortcutExtensions
    {
        public static Tween DOPunchScale(this Transform target, Vector3 punch, float duration, int vibrato, float elasticity)
            => new Tween(target, punch, duration, vibrato, false, true);

        public static Tween DOShakeScale(this Transform target, float duration, float strength, int vibrato, float randomness, bool fadeOut)
            => new Tween(target, Vector3.one * strength, duration, vibrato, true, fadeOut);
    }
}
