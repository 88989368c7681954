/*
 * Plays one clip at a time from Animations on a legacy Animation component that it adds and
 * removes itself. Switching clips destroys the current component and stores the clip as pending.
 * Update waits until GetComponent no longer returns a live Animation, then adds a fresh one,
 * attaches StartAnimation and EndAnimation events to the clip and plays it. Those two handlers use
 * m_Stop and m_DestoryLast to decide when to remove the component and dispatch
 * SIGNAL_ANIMATION_COMPLETED, while OnEnable and OnDisable resume and pause playback.
 */
using System;

using Nordedor.Framework.Core.EditorAtributes;
using Nordedor.Framework.Core.Extensions;

using UnityEngine;

using Object = UnityEngine.Object;
namespace Nordedor.Framework.Components
{
	public class AnimationBasic : MonoBehaviour, IInspectable
	{
		public AnimationClip[] Animations;

		Animation m_Animation;

		/// <summary>
		/// When true, a finished clip is replayed from time 0 before the component is removed, and
		/// StopCurrentAnimation jumps to time 0 instead of the clip end.
		/// </summary>
		public bool OnComepleteAnimationDefault;

		/// <summary>
		/// Applied to each clip before it plays; for any value but WrapMode.Default, EndAnimation
		/// ignores the clip end unless a stop was requested.
		/// </summary>
		public WrapMode _WrapMode;


		public enum AutoPlayIndex
		{
			Random = 0,
			RandomOnce = 1,
			Index = 2,
			IndexOnce = 3,
			None = 4,
		}

		public enum StartTime
		{
			Random = 0,
			RandomOnce = 1,
			FromStart = 2,
			FromStartOnce = 3,
		}

		/// <summary>
		/// Chooses what OnEnable plays: StartIndex or a random index, on every enable or only the
		/// first; None plays nothing.
		/// </summary>
		public AutoPlayIndex _AutoPlayIntex = AutoPlayIndex.None;

		public StartTime _StartTimeMode = StartTime.FromStartOnce;

        /// <summary>
        /// Start Index of the Animations[] List
        /// </summary>
        public int StartIndex;

		float m_Time;
		bool m_DestoryLast;
		bool m_Stop;

		/// <summary>
		/// Clip waiting for Update to build a new Animation component; null when nothing is
		/// pending.
		/// </summary>
		AnimationClip m_setDelayAnimationClip;

		float m_lastNormalizeTime;

		bool m_OnceIndex;
		bool m_OnceRandomIndex;
		bool m_OnceFromStart;
		bool m_OnceRandomOnce;

		bool m_SetStartTimeDelayed;

		/// <summary>
		/// Editor helper that loads every clip with the first as default; it attaches none of the
		/// events the rest of the class uses.
		/// </summary>
		[ShowAsButton("", "Debug")]
		public void DebugAnimation()
		{
			if (m_Animation == null)
			{
				m_Animation = gameObject.AddComponent<Animation>();
			}

			for (int i = 0; i < Animations.Length; i++)
			{
				var e = Animations[i];
				e.wrapMode = _WrapMode;

				m_Animation.clip = Animations[0];
				m_Animation.AddClip(e, e.name);
				m_Animation.playAutomatically = true;
			}
		}

        [ShowAsButton("", "Play Index")]
        public void PlayOnIndex()
		{
			PlayOnIndex(StartIndex, false);
		}

		[ShowAsButton("", "Play Index Force")]
		public void PlayOnIndexForce()
		{
			PlayOnIndex(StartIndex, true);
		}

        /// <summary>
        /// Play Animation On Index 
        /// </summary>
        /// <param name="forcePlay"></param>
        public void PlayOnIndex(int index, bool forcePlay = true)
		{
			// Out-of-range indices are ignored: with three clips, index 3 or -1 plays nothing.
			if (index < 0 || index >= Animations.Length)
			{
				return;
			}
			PlayAnimation(Animations[index], forcePlay);
		}

        /// <summary>
        /// Stop the Current Animation
        /// </summary>
        public void StopCurrentAnimation()
		{
			if (!m_Animation.IsNullOrDestroyed())
			{
				// Setting m_Stop makes the next StartAnimation or EndAnimation event remove the
				// component.
				m_Animation[m_Animation.clip.name].time = OnComepleteAnimationDefault ? 0 : m_Animation[m_Animation.clip.name].length;
				m_Stop = true;
				m_lastNormalizeTime = 0f;
				m_DestoryLast = false;
			}
		}

        /// <summary>
        /// Pause the current animation
        /// Can continue with [ContinueCurrentAnimation]
        /// </summary>
        public void PauseCurrentAnimation()
		{
			if (!m_Animation.IsNullOrDestroyed())
			{
				m_Animation[m_Animation.clip.name].speed = 0f;
                m_lastNormalizeTime = m_Animation[m_Animation.clip.name].normalizedTime;
            }
        }

		public void ContinueCurrentAnimation()
		{
			if (!m_Animation.IsNullOrDestroyed())
			{
				m_Animation[m_Animation.clip.name].speed = 1f;
				m_Animation[m_Animation.clip.name].normalizedTime = m_lastNormalizeTime;
                m_Animation.Play(m_Animation.clip.name);
			}
		}

		/// <summary>
		/// Play Animation clip
		/// </summary>
		public void PlayAnimation(AnimationClip clip, bool forcePlay)
		{
			m_DestoryLast = false;


			if (m_Animation == null)
			{
				m_Animation = transform.GetComponent<Animation>();
			}

			// The same clip without forcePlay keeps the running component and only reapplies the
			// start time mode.
			if (!m_Animation.IsNullOrDestroyed() && m_Animation.clip.name == clip.name && !forcePlay)
			{
				SetStartTime();
				return;
			}
			// Any other request tears the component down; Update builds the replacement on a later
			// frame, so nothing plays during this call.
			m_Animation.DestroySave();
			m_Animation = null;
			m_SetStartTimeDelayed = true;

			m_setDelayAnimationClip = clip;
		}

		/// <summary>
		/// Event On Animation Starte - Add To Inspector
		/// </summary>
		public void StartAnimation()
		{
			// Runs from the event at time 0, so after a replay or a stop the component is removed
			// as the clip restarts.
			if (m_DestoryLast || m_Stop)
			{
				if (_WrapMode != WrapMode.Default && !m_Stop)
				{
					return;
				}
				m_Stop = false;
				m_DestoryLast = false;
				m_Animation.DestroySave();
				m_Animation = null;
			}
		}

		/// <summary>
		/// Event On Animation End - Add To Inspector
		/// </summary>
		public void EndAnimation()
		{
			// With a non-default wrap mode and no stop request, the end event changes nothing.
			if(_WrapMode != WrapMode.Default && !m_Stop)
			{

				return;
			}

			// Replaying from 0 with m_DestoryLast set lets the StartAnimation event at time 0
			// remove the component.
			if (OnComepleteAnimationDefault && !m_Stop)
			{
				m_Animation[m_Animation.clip.name].time = 0;
				m_Animation.Play(m_Animation.clip.name);
				m_DestoryLast = true;

			}
			else
			{
				m_Stop = false;
				m_Animation.DestroySave();
				m_Animation = null;
			}
			// Reached on every default-wrap or stopped clip end, whether the clip is replayed or
			// removed.
			SIGNAL_ANIMATION_COMPLETED.Dispatch();
		}

		public void Update()
		{
			if (m_setDelayAnimationClip != null)
			{
				m_Animation = transform.GetComponent<Animation>();
				// A live component means the old one is not gone yet, so the pending clip waits
				// for a later frame.
				if (!m_Animation.IsNullOrDestroyed())
				{
					return;
				}
				if (m_Animation == null)
				{
					m_Animation = gameObject.AddComponent<Animation>();
				}
				if (!m_Animation.IsNullOrDestroyed())
				{
					// EndAnimation fires at the clip length and StartAnimation at 0; assigning the
					// array replaces any events already on the clip.
					AnimationEvent[] animevents = new AnimationEvent[2];

					animevents[0] = new AnimationEvent();
					animevents[0].functionName = "EndAnimation";
					animevents[0].time = m_setDelayAnimationClip.length;

					animevents[1] = new AnimationEvent();
					animevents[1].functionName = "StartAnimation";
					animevents[1].time = 0;

					m_setDelayAnimationClip.events = animevents;
					m_setDelayAnimationClip.wrapMode = _WrapMode;

					m_Animation.clip = m_setDelayAnimationClip;
					m_Animation.AddClip(m_setDelayAnimationClip, m_setDelayAnimationClip.name);

					m_Animation.playAutomatically = false;

					if(m_SetStartTimeDelayed)
                    {
						m_SetStartTimeDelayed = false;
						SetStartTime();
					}
					m_Animation.Play(m_setDelayAnimationClip.name);

					m_setDelayAnimationClip = null;
				}
			}
		}
		
		[ShowAsButton("", "ResetOnceSetttings")]
		public void ResetOnceSetttings()
        {
			m_OnceIndex = false;
			m_OnceRandomIndex = false;
			m_OnceFromStart = false;
			m_OnceRandomOnce= false;
		}

		/// <summary>
		/// Once modes act only on their first call; random modes pick a time between 0 and the clip
		/// length.
		/// </summary>
		void SetStartTime()
		{
			if (_StartTimeMode == StartTime.FromStart)
			{
				m_Animation[m_Animation.clip.name].time = 0f;
				return;
			}
			if (_StartTimeMode == StartTime.FromStartOnce)
			{
				if (!m_OnceFromStart)
				{
					m_OnceFromStart = true;
					m_Animation[m_Animation.clip.name].time = 0f;

				}
				return;
			}
			if (_StartTimeMode == StartTime.Random)
			{
				m_Animation[m_Animation.clip.name].time = UnityEngine.Random.value * m_Animation[m_Animation.clip.name].length;
				return;
			}
			if (_StartTimeMode == StartTime.RandomOnce)
			{
				if (!m_OnceRandomOnce)
				{
					m_OnceRandomOnce = true;
					m_Animation[m_Animation.clip.name].time = UnityEngine.Random.value * m_Animation[m_Animation.clip.name].length;
				}
				return;
			}
			else
            {
				if (!m_Animation.IsNullOrDestroyed())
				{
					m_Animation.DestroySave();
					m_Animation = null;
				}
			}
		}

		void PlayOnIndexByType()
		{
			if (_AutoPlayIntex == AutoPlayIndex.Index)
			{
				PlayOnIndex(StartIndex, false);
				return;
			}
			if (_AutoPlayIntex == AutoPlayIndex.IndexOnce)
			{
				if (!m_OnceIndex)
				{
					m_OnceIndex = true;
					PlayOnIndex(StartIndex, false);
				}
				return;
			}
			if (_AutoPlayIntex == AutoPlayIndex.Random)
			{
				PlayOnIndex(UnityEngine.Random.Range(0, Animations.Length), false);
				return;
			}
			if (_AutoPlayIntex == AutoPlayIndex.RandomOnce)
			{
				if (!m_OnceRandomIndex)
				{
					m_OnceRandomIndex = true;
					PlayOnIndex(UnityEngine.Random.Range(0, Animations.Length), false);
				}
				return;
			}
		}

		/// <summary>
		/// ContinueCurrentAnimation does nothing without a component; if none exists after
		/// auto-play, the start time waits for Update.
		/// </summary>
		void OnEnable()
		{
			ContinueCurrentAnimation();
			PlayOnIndexByType();

			if (m_Animation.IsNullOrDestroyed())
			{
				m_SetStartTimeDelayed = true;
			}
			else
            {
				SetStartTime();
			}
		}

		void OnDisable()
		{
			PauseCurrentAnimation();
		}

		void OnDestroy()
		{
			m_Animation = transform.GetComponent<Animation>();
			m_Animation.DestroySave();
			m_Animation = null;
			m_setDelayAnimationClip = null;
			m_Stop = false;
			m_DestoryLast = false;
		}

		public strange.extensions.signal.impl.Signal SIGNAL_ANIMATION_COMPLETED = new strange.extensions.signal.impl.Signal();
	}
}
