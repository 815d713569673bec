/*
 * Stand-in for DOTween (DG.Tweening): DOTween.To for float, Vector2 and Vector3 values with
 * OnUpdate, OnComplete and SetEase, advanced each frame by a hidden behaviour.
 * DG.Tweening.Core and DG.Tweening.Plugins.Options are named by using lines only.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate T DOGetter<out T>();

    public delegate void DOSetter<in T>(T pNewValue);

    public delegate void TweenCallback();

    public enum Ease
    {
        /// <summary>
        /// This stub has only three eases; the real DOTween enum has many more.
        /// </summary>
        Linear,
        OutQuad,
        InOutBack,
    }

    public class Tweener
    {
        internal Action<float> m_Apply;
        internal float m_Duration;
        internal float m_Elapsed;
        internal Ease m_Ease = Ease.OutQuad;
        internal TweenCallback m_OnUpdate;
        internal TweenCallback m_OnComplete;

        public Tweener OnUpdate(TweenCallback action)
        {
            m_OnUpdate = action;
            return this;
        }

        public Tweener OnComplete(TweenCallback action)
        {
            m_OnComplete = action;
            return this;
        }

        public Tweener SetEase(Ease ease)
        {
            m_Ease = ease;
            return this;
        }

        // Moves the tween on by one frame; true once it has completed.
        internal bool Advance(float deltaTime)
        {
            m_Elapsed += deltaTime;
            float t = m_Duration <= 0 ? 1f : Math.Min(1f, m_Elapsed / m_Duration);
            m_Apply(Evaluate(t));
            m_OnUpdate?.Invoke();
            if (t >= 1f)
            {
                m_OnComplete?.Invoke();
                return true;
            }
            return false;
        }

        float Evaluate(float t)
        {
            switch (m_Ease)
            {
                case Ease.Linear:
                    return t;
                case Ease.InOutBack:
                    const float s = 1.70158f * 1.525f;
                    return t < 0.5f
                        ? (2 * t) * (2 * t) * ((s + 1) * 2 * t - s) / 2
                        : ((2 * t - 2) * (2 * t - 2) * ((s + 1) * (2 * t - 2) + s) + 2) / 2;
                default:
                    return t * (2 - t);
            }
        }
    }

    public static class DOTween
    {
        static readonly List<Tweener> s_Tweens = new List<Tweener>();
        static GameObject s_Runner;

        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            // Reads the start value now; real DOTween reads it when the tween starts up on its
            // first update, so changes made in between are lost here.
            float start = getter();
            return Add(t => setter(start + (endValue - start) * t), duration);
        }

        public static Tweener To(DOGetter<Vector2> getter, DOSetter<Vector2> setter, Vector2 endValue, float duration)
        {
            Vector2 start = getter();
            return Add(t => setter(Vector2.Lerp(start, endValue, t)), duration);
        }

        public static Tweener To(DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration)
        {
            Vector3 start = getter();
            return Add(t => setter(Vector3.Lerp(start, endValue, t)), duration);
        }

        static Tweener Add(Action<float> apply, float duration)
        {
            if (s_Runner == null)
            {
                s_Tweens.Clear();
                s_Runner = new GameObject("[DOTween]");
                s_Runner.hideFlags = HideFlags.HideAndDontSave;
                UnityEngine.Object.DontDestroyOnLoad(s_Runner);
                s_Runner.AddComponent<DOTweenComponent>();
            }
            Tweener tween = new Tweener { m_Apply = apply, m_Duration = duration };
            s_Tweens.Add(tween);
            return tween;
        }

        internal static void Update(float deltaTime)
        {
            foreach (Tweener tween in s_Tweens.ToArray())
            {
                bool done = true;
                try
                {
                    done = tween.Advance(deltaTime);
                }
                finally
                {
                    if (done)
                    {
                        s_Tweens.Remove(tween);
                    }
                }
            }
        }
    }

    internal class DOTweenComponent : MonoBehaviour
    {
        void Update()
        {
            DOTween.Update(Time.deltaTime);
        }
    }
}

namespace DG.Tweening.Core
{
}

namespace DG.Tweening.Plugins.Options
{
}
