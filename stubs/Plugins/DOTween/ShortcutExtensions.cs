// Stand-in for DOTween's Transform shortcuts (DOMove, DOLocalMoveY, DOScale, DORotate, DOShakePosition, DOKill).
using System;
using UnityEngine;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        public static Tween DOMove(this Transform t, Vector3 endValue, float duration)
        {
            Vector3 from = default;
            return DOTween.Add(t, duration, () => from = t.position, p => t.position = from + (endValue - from) * p);
        }

        public static Tween DOLocalMoveY(this Transform t, float endValue, float duration)
        {
            float from = 0;
            return DOTween.Add(t, duration, () => from = t.localPosition.y, p => { var v = t.localPosition; v.y = from + (endValue - from) * p; t.localPosition = v; });
        }

        public static Tween DOScale(this Transform t, Vector3 endValue, float duration)
        {
            Vector3 from = default;
            return DOTween.Add(t, duration, () => from = t.localScale, p => t.localScale = from + (endValue - from) * p);
        }

        // Fast turns each axis the short way; FastBeyond360 turns the whole difference between the angles.
        public static Tween DORotate(this Transform t, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            Vector3 from = default, delta = default;
            return DOTween.Add(t, duration, () =>
            {
                from = Euler.Of(t.rotation);
                delta = endValue - from;
                if (mode == RotateMode.Fast) delta = new Vector3(Euler.Short(delta.x), Euler.Short(delta.y), Euler.Short(delta.z));
            }, p => t.rotation = Quaternion.Euler(from + delta * p));
        }

        // The position jumps vibrato times a second to a point strength away (less as the shake ends), each jump roughly
        // opposite the last (randomness in degrees), and comes back to the start at the end.
        public static Tween DOShakePosition(this Transform t, float duration, float strength, int vibrato, float randomness, bool snapping)
        {
            Vector3 from = default, offset = default;
            int step = -1;
            float angle = UnityEngine.Random.Range(0f, 360f);
            return DOTween.Add(t, duration, () => from = t.position, p =>
            {
                int s = (int)(p * duration * vibrato);
                if (p >= 1) offset = Vector3.zero;
                else if (s != step)
                {
                    step = s;
                    angle += 180 + UnityEngine.Random.Range(-randomness, randomness);
                    double a = angle * Math.PI / 180;
                    offset = new Vector3((float)Math.Cos(a), (float)Math.Sin(a), 0) * (strength * (1 - p));
                }
                var v = from + offset;
                t.position = snapping ? new Vector3((float)Math.Round(v.x), (float)Math.Round(v.y), (float)Math.Round(v.z)) : v;
            });
        }

        public static int DOKill(this Transform t, bool complete = false) => DOTween.Kill(t, complete);
    }

    // Euler angles (degrees, 0..360) of a rotation built the way Quaternion.Euler builds it (Z, then X, then Y).
    internal static class Euler
    {
        public static Vector3 Of(Quaternion q)
        {
            double sx = -2 * (q.y * q.z - q.w * q.x);
            double x = Math.Asin(Math.Max(-1, Math.Min(1, sx)));
            double y = Math.Atan2(2 * (q.x * q.z + q.w * q.y), 1 - 2 * (q.x * q.x + q.y * q.y));
            double z = Math.Atan2(2 * (q.x * q.y + q.w * q.z), 1 - 2 * (q.x * q.x + q.z * q.z));
            return new Vector3(Deg(x), Deg(y), Deg(z));
        }
        static float Deg(double r) { double d = r * 180 / Math.PI % 360; return (float)(d < 0 ? d + 360 : d); }
        public static float Short(float d) { d %= 360; return d > 180 ? d - 360 : d < -180 ? d + 360 : d; }
    }
}
