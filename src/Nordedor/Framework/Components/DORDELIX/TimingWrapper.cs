/*
 * Produces a shaped 0..1 animation value each frame for animations configured in the inspector.
 * Update advances an internal ProgressTWithSequence by the frame delta scaled to _Duration. It
 * then shapes the raw progress through either a custom AnimationCurve or a built-in wave or easing
 * function, and fires COMPLETED_ANIMATION on the frame the progress first reports completion.
 * OnEnable uses START_TIME to decide whether the timeline restarts, and whether it begins at a
 * random point or after a random first delay. Reset copies the repeat and delay fields into the
 * progress object, so edits to those fields apply only from the next Reset.
 */
using System;
using Nordedor.Framework.Core.EditorAtributes;
using strange.extensions.signal.impl;
using UnityEngine;

namespace Nordedor.Framework.Components.DORDELIX
{
    [Serializable]
    public class TimingWrapper : IInspectable
    {
        public ANIMATION_TYPE _AnimationType;
        public bool _CustomAnimation;
        public AnimationCurve _CustomCurve;

        public float _Duration = 1f;

        public START_TIME _StartType;

        private float m_T;

        public float _FirstDelay;
        public float _Delay;
        public int _Repeats = -1;
        public int _RepeatSequence;
        public float _TimesSequenceDelay;

        private ProgressTWithSequence m_ProgressTWithSequence;

        public Signal COMPLETED_ANIMATION = new Signal();

        /// <summary>
        /// Latched on the completing frame. While it is set, Update skips evaluation and returns 1
        /// until Reset clears it.
        /// </summary>
        private bool m_Completed;
        /// <summary>
        /// Records that OnEnable has already set up the timeline, which is what makes the *_ONCE
        /// start types act only on the first enable.
        /// </summary>
        private bool m_StartTimeSet;

        public static float MINIMAL_DURATION = 0.0001f;

        public TimingWrapper()
        {
            m_ProgressTWithSequence = new ProgressTWithSequence();
        }

        public float Update(float delta)
        {
            // Clamped so the division below never divides by zero or by a negative duration.
            if (_Duration < MINIMAL_DURATION)
            {
                _Duration = MINIMAL_DURATION;
            }

            // Progress advances as a fraction of the duration: with a 2 s duration, a 0.1 s frame
            // adds 0.05.
            float animation = m_ProgressTWithSequence.Update(delta / _Duration, delta);

            bool completed = m_ProgressTWithSequence.IsCompleted();

            if (!m_Completed)
            {
                if (_CustomAnimation)
                {
                    m_T = _CustomCurve.Evaluate(animation);
                }
                else
                {
                    m_T = GetOverrideTime(animation, _AnimationType);
                }

                if (completed)
                {
                    COMPLETED_ANIMATION.Dispatch();
                }

                m_Completed = completed;
            }
            else
            {
                m_T = 1;
            }

            return m_T;
        }

        /// <summary>
        /// HALF_SIN rises from 0 to 1 and back. SIN and COS run a full period shifted into 0..1,
        /// with SIN starting at 0.5 and COS at 1. QUATER_SIN rises from 0 to 1.
        /// </summary>
        public static float GetOverrideTime(float t, ANIMATION_TYPE animationType)
        {
            if (animationType == ANIMATION_TYPE.HALF_SIN)
            {
                return Mathf.Sin(t * 3.1415f);
            }

            if (animationType == ANIMATION_TYPE.COS)
            {
                return (Mathf.Cos(t * 6.283f) + 1) / 2;
            }

            if (animationType == ANIMATION_TYPE.SIN)
            {
                return (Mathf.Sin(t * 6.283f) + 1) / 2;
            }

            if (animationType == ANIMATION_TYPE.QUATER_SIN)
            {
                return Mathf.Sin(t * 1.57079f);
            }

            if (animationType == ANIMATION_TYPE.LINEAR)
            {
                return t;
            }

            if (animationType == ANIMATION_TYPE.OUT_QUINT)
            {
                float tt = t;
				// The pre-decrement makes every factor t-1, giving (t-1)^5+1, so t=0.5 yields
				// 0.96875.
				return --tt * tt * tt * tt * tt + 1;
            }


            // DIGITAL and any other value return 1 up to t=0.5 and 0 after it.
            if (t > 0.5f)
            {
                return 0;
            }

            return 1;
        }


        public void OnEnable()
        {
            if (_StartType == START_TIME.START || _StartType == START_TIME.START_ONCE)
            {
                if (!m_StartTimeSet || _StartType == START_TIME.START)
                {
                    Reset();
                    m_StartTimeSet = true;
                }
            }

            if (_StartType == START_TIME.RANDOM || _StartType == START_TIME.RANDOM_ONCE)
            {
                if (!m_StartTimeSet || _StartType == START_TIME.RANDOM)
                {
                    // With no first delay, the random value becomes the starting position;
                    // otherwise it becomes the first delay instead.
                    if (0 == _FirstDelay)
                    {
                        Reset();
                        m_ProgressTWithSequence.SetT(UnityEngine.Random.value);
                    }
                    else
                    {
                        Reset();
                        m_ProgressTWithSequence.SetFirstTimeDelay(UnityEngine.Random.value);
                    }

                    m_StartTimeSet = true;
                }
            }
        }

        public void Reset()
        {
            m_StartTimeSet = false;
            m_Completed = false;
            m_ProgressTWithSequence.SetSettings(_Repeats, _Delay, _FirstDelay, _RepeatSequence, _TimesSequenceDelay);
        }

        public enum ANIMATION_TYPE
        {
            SIN,
            HALF_SIN,
            QUATER_SIN,
            COS,
            DIGITAL,
            LINEAR,
            OUT_QUINT
        }

        public enum START_TIME
        {
            START,
            START_ONCE,
            RANDOM,
            RANDOM_ONCE
        }
    }
}
