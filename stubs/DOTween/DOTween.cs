// Replacement for DOTween (DG.Tweening): move and shake tweens on transforms, advanced each frame by a hidden runner, with only the members this project calls.
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();
    public enum UpdateType { Normal, Late }

    public class Tweener
    {
        internal Transform m_target;
        internal Vector3 m_from, m_to, m_strength;
        internal float m_duration, m_elapsed;
        internal int m_vibrato, m_frame;
        internal bool m_started, m_independent, m_is_shake;
        internal UpdateType m_update;
        internal TweenCallback m_complete;
        Vector3[] m_shake;

        public Tweener OnComplete(TweenCallback action) { m_complete = action; return this; }

        // isIndependentUpdate: unscaled time.
        public Tweener SetUpdate(UpdateType updateType, bool isIndependentUpdate) { m_update = updateType; m_independent = isIndependentUpdate; return this; }

        // True once ended. As DOTween, the start is read on the first step.
        internal bool Step(float dt)
        {
            if (!m_started)
            {
                m_started = true;
                m_from = m_target.position;
                if (m_is_shake)
                {
                    // Shake offsets: vibrato a second, pseudo-random, shrinking, from and back to zero.
                    var r = new System.Random(7);
                    int n = System.Math.Max(2, Mathf.RoundToInt(m_vibrato * m_duration));
                    m_shake = new Vector3[n + 1];
                    for (int i = 1; i < n; i++)
                        m_shake[i] = Vector3.Scale(m_strength, new Vector3(r.Next(-99, 99), r.Next(-99, 99), r.Next(-99, 99)) / 99) * (1 - (float)i / n);
                }
            }
            m_elapsed += dt;
            float t = m_duration <= 0 ? 1 : Mathf.Min(1, m_elapsed / m_duration);
            if (!m_is_shake)
            {
                m_target.position = t >= 1 ? m_to : Vector3.Lerp(m_from, m_to, 1 - (1 - t) * (1 - t));
                return t >= 1;
            }
            float f = t * (m_shake.Length - 1);
            int k = Mathf.Min((int)f, m_shake.Length - 2);
            m_target.position = t >= 1 ? m_from : m_from + Vector3.Lerp(m_shake[k], m_shake[k + 1], f - k);
            return t >= 1;
        }
    }

    // The hidden component that runs the tweens.
    internal class TweenRunner : MonoBehaviour
    {
        static TweenRunner s_runner;
        internal static readonly List<Tweener> s_tweens = new List<Tweener>();
        float m_real;

        internal static Tweener Add(Tweener tween)
        {
            if (!s_runner)
            {
                s_tweens.Clear();
                var go = new GameObject("[DOTween]");
                Object.DontDestroyOnLoad(go);
                s_runner = go.AddComponent<TweenRunner>();
            }
            tween.m_frame = Time.frameCount;
            s_tweens.Add(tween);
            return tween;
        }

        void Run(UpdateType type, float dt)
        {
            float real = Time.realtimeSinceStartup - m_real;
            foreach (var tween in s_tweens.ToArray())
            {
                if (tween.m_update != type || tween.m_frame == Time.frameCount || !s_tweens.Contains(tween)) continue;
                if (tween.m_target && !tween.Step(tween.m_independent ? real : dt)) continue;
                s_tweens.Remove(tween);
                if (tween.m_target && tween.m_complete != null) tween.m_complete();
            }
        }

        void Awake() { m_real = Time.realtimeSinceStartup; }
        void Update() { Run(UpdateType.Normal, Time.deltaTime); }
        void LateUpdate() { Run(UpdateType.Late, Time.deltaTime); m_real = Time.realtimeSinceStartup; }
    }

    public static class ShortcutExtensions
    {
        // Out-quad, ends exactly on endValue.
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration)
        {
            return TweenRunner.Add(new Tweener { m_target = target, m_to = endValue, m_duration = duration });
        }

        // Decaying jitter, ends exactly on the start.
        public static Tweener DOShakePosition(this Transform target, float duration, Vector3 strength, int vibrato)
        {
            return TweenRunner.Add(new Tweener { m_target = target, m_duration = duration, m_strength = strength, m_vibrato = vibrato, m_is_shake = true });
        }

        // With complete, each jumps to its end and calls OnComplete.
        public static int DOKill(this Transform target, bool complete)
        {
            var killed = TweenRunner.s_tweens.FindAll(t => t.m_target == target);
            foreach (var tween in killed)
            {
                TweenRunner.s_tweens.Remove(tween);
                if (complete && tween.Step(float.MaxValue) && tween.m_complete != null) tween.m_complete();
            }
            return killed.Count;
        }
    }
}
