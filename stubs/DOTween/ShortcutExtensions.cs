// Stand-in for DOTween's shortcut extensions (DG.Tweening): the DO… calls the game makes on Transform and Image.
// Start values are read when the tween starts (after its delay). DOLocalPath runs from the current local position
// through the waypoints (CatmullRom), timed by chord length. DOShakePosition moves the local position
// by decreasing random offsets (own fixed-seed generator, so the game's Random is untouched) and ends where it began.
using System;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        static readonly System.Random shakeRandom = new System.Random(7);

        static Tweener Make(object target, float d, Action startup, Action<float> apply)
        {
            return DOTween.Add(new Tweener(target, d, startup, apply));
        }

        public static Tweener DOMove(this Transform t, Vector3 end, float d)
        {
            Vector3 s = default(Vector3);
            return Make(t, d, () => s = t.position, k => t.position = Vector3.LerpUnclamped(s, end, k));
        }

        public static Tweener DOLocalMove(this Transform t, Vector3 end, float d)
        {
            Vector3 s = default(Vector3);
            return Make(t, d, () => s = t.localPosition, k => t.localPosition = Vector3.LerpUnclamped(s, end, k));
        }

        public static Tweener DOLocalMoveX(this Transform t, float end, float d)
        {
            float s = 0;
            return Make(t, d, () => s = t.localPosition.x, k => { Vector3 p = t.localPosition; p.x = s + (end - s) * k; t.localPosition = p; });
        }

        public static Tweener DOLocalMoveY(this Transform t, float end, float d)
        {
            float s = 0;
            return Make(t, d, () => s = t.localPosition.y, k => { Vector3 p = t.localPosition; p.y = s + (end - s) * k; t.localPosition = p; });
        }

        public static Tweener DOScale(this Transform t, Vector3 end, float d)
        {
            Vector3 s = default(Vector3);
            return Make(t, d, () => s = t.localScale, k => t.localScale = Vector3.LerpUnclamped(s, end, k));
        }

        public static Tweener DOScale(this Transform t, float end, float d) { return t.DOScale(new Vector3(end, end, end), d); }

        public static Tweener DORotate(this Transform t, Vector3 endEuler, float d, RotateMode mode)
        {
            Quaternion s = Quaternion.identity, e = Quaternion.Euler(endEuler);
            return Make(t, d, () => s = t.rotation, k => t.rotation = Quaternion.SlerpUnclamped(s, e, k));
        }

        public static Tweener DOColor(this Image img, Color end, float d)
        {
            Color s = default(Color);
            return Make(img, d, () => s = img.color, k => img.color = Color.LerpUnclamped(s, end, k));
        }

        /// <summary>
        /// Only duration and strength are taken. The library's overload also has vibrato,
        /// randomness, snapping and fadeOut, while here the offsets come at ten per second and
        /// always fade.
        /// </summary>
        public static Tweener DOShakePosition(this Transform t, float d, float strength)
        {
            int n = Math.Max(1, (int)(d * 10));
            Vector3 s = default(Vector3);
            Vector3[] off = new Vector3[n + 1];
            Tweener tw = Make(t, d, () =>
            {
                s = t.localPosition;
                for (int i = 0; i < n; i++)
                {
                    Vector3 r = new Vector3((float)shakeRandom.NextDouble() * 2 - 1, (float)shakeRandom.NextDouble() * 2 - 1, (float)shakeRandom.NextDouble() * 2 - 1);
                    off[i] = r.normalized * strength * (1f - (float)i / n);
                }
            }, k =>
            {
                float f = Mathf.Clamp01(k) * n;
                int i = Math.Min(n - 1, (int)f);
                t.localPosition = s + Vector3.LerpUnclamped(off[i], off[i + 1], f - i);
            });
            return tw.SetEase(Ease.Linear);
        }

        /// <summary>
        /// pathType and pathMode are ignored, so every path is a CatmullRom curve in local 3D
        /// space, while the library also offers linear paths and other modes.
        /// </summary>
        public static Tweener DOLocalPath(this Transform t, Vector3[] path, float d, PathType pathType, PathMode pathMode)
        {
            Vector3[] p = new Vector3[path.Length + 1];
            float[] acc = new float[p.Length];
            return Make(t, d, () =>
            {
                p[0] = t.localPosition;
                Array.Copy(path, 0, p, 1, path.Length);
                for (int i = 1; i < p.Length; i++) acc[i] = acc[i - 1] + Vector3.Distance(p[i - 1], p[i]);
            }, k =>
            {
                float dist = Mathf.Clamp01(k) * acc[acc.Length - 1];
                int i = 0;
                while (i < p.Length - 2 && dist > acc[i + 1]) i++;
                if (p.Length == 1) { t.localPosition = p[0]; return; }
                float seg = acc[i + 1] - acc[i], u = seg > 0 ? (dist - acc[i]) / seg : 1f;
                Vector3 a = p[Math.Max(0, i - 1)], b = p[i], c = p[i + 1], e = p[Math.Min(p.Length - 1, i + 2)];
                float u2 = u * u, u3 = u2 * u;
                t.localPosition = 0.5f * (2f * b + (c - a) * u + (2f * a - 5f * b + 4f * c - e) * u2 + (3f * b - a - 3f * c + e) * u3);
            });
        }

        /// <summary>
        /// Returns nothing and cannot complete the tweens. The library's DOKill has a complete flag
        /// and returns how many tweens it killed.
        /// </summary>
        public static void DOKill(this Component c) { DOTween.Kill(c); }
    }
}
