/*
 * Animates an integer shown in a text component toward a target, one unit per step. SetNewCount
 * and AddCount parse the current text, record start and target, and spread the steps evenly over
 * _AnimationTime after _Delay. Update then writes at most one step per frame. Text that is not an
 * integer gives animated requests no effect.
 */
using System;

using Nordedor.Framework.Core.Helpers;

using TMPro;

using UnityEngine;
using UnityEngine.UI;

namespace Nordedor.Framework.Components
{

	/// <summary>
	/// Same animation for a TextMeshProUGUI label.
	/// </summary>
	public class CountingTexMeshProAnimation : CountingTextAnimationBase<TextMeshProUGUI>
	{

		public override string text
		{
			get { return _Text.text; }
			set { _Text.text = value; }
		}
	}

	public abstract class CountingTextAnimationBase<T> : MonoBehaviour where T : Component
	{
		public float _AnimationTime;
		public float _Delay;

		public bool _Lerp;

		private T m_Text;

		/// <summary>
		/// m_previusCount is the value shown now and moves toward m_newCount.
		/// </summary>
		private int m_newCount, m_previusCount;

		int m_difference = 0;

		private bool m_animate;
		private float m_interval;
		private float m_animationTime;
		private bool m_increase;

		private Action<int> m_changeCallback;


		public abstract string text { get; set; }

		public T _Text
		{
			get { return m_Text ?? (m_Text = GetComponent<T>()); }
			set { m_Text = value; }
		}
		public int _Count
		{
			get
			{
				// Text that is not an integer counts as 0.
				if(int.TryParse(text, out var result))
                {
					return result;
				}
				return 0;

			}
		}
		public bool _Increase
		{
			get
			{
				return m_increase;
			}
		}


		private void Awake()
		{
			m_Text = GetComponent<T>();
		}

		public CountingTextAnimationBase<T> WithAnimationTime(float animationTime)
		{
			_AnimationTime = animationTime;
			return this;
		}
		public CountingTextAnimationBase<T> WithDealay(float delay)
		{
			_Delay = delay;
			return this;
		}


		public CountingTextAnimationBase<T> AddChangeCallback(Action<int> action)
		{
			m_changeCallback = action;
			return this;
		}

		public void AddCount(int count, bool animate = false)
		{
			if (int.TryParse(text, out var result))
			{
				if (animate)
				{
					m_previusCount = result;
					m_newCount = m_previusCount + count;
					m_increase = count > 0;
					m_difference = Mathf.Abs(count);
					// A count of 0 gives a zero difference, and Update ends the animation the
					// first frame it runs.
					m_interval = AnimationTime()/ m_difference;
					m_animationTime = 0;
					m_animate = true;


				}
				else
				{
					text = (result + count).ToString();
				}
			}
		}

		public void SetNewCount(int count, bool animate = false)
		{
			if (animate)
			{
				if (int.TryParse(text, out var result))
				{
					if (result != count)
					{
						m_previusCount = result;
						m_newCount = count;
						m_increase = m_previusCount < m_newCount;
						m_difference = m_increase
							? m_newCount - m_previusCount
							: m_previusCount - m_newCount;
						m_interval = AnimationTime() / m_difference;
						m_animationTime = 0;
						m_animate = true;
					}
				}
			}
			else
			{
				text = count.ToString();
			}
		}

		/// <summary>
		/// Steps still to go, never negative.
		/// </summary>
		public int Difference()
		{

			return !m_increase ? m_previusCount - m_newCount : m_newCount - m_previusCount;
		}

		private float AnimationTime()
		{
			return _AnimationTime;
		}

		/// <summary>
		/// Stopping leaves the text at the last value written.
		/// </summary>
		public void Stop()
    {
			m_animate = false;
		}

		private void Update()
		{
			if (m_animate)
			{
				if (Difference() != 0)
				{
					// A step is due once elapsed time reaches _Delay plus the time of the steps
					// already taken: from 10 to 14 over 2 s the interval is 0.5, so steps come at
					// 0, 0.5, 1 and 1.5 s after the delay.
					if (m_animationTime >=_Delay+ (AnimationTime() - m_interval * Difference()))
					{
						m_previusCount = m_increase ? m_previusCount + 1 : m_previusCount - 1;
						text = m_previusCount.ToString();
						// With _Lerp, elapsed time eases toward _Delay + AnimationTime, so later steps come
						// more slowly.
						m_animationTime = !_Lerp ? m_animationTime + Time.deltaTime : Mathf.Lerp(m_animationTime, _Delay + AnimationTime(), Time.deltaTime);

						if (m_changeCallback != null)
						{
							// The callback receives the steps still remaining after this one.
							m_changeCallback(Difference());
						}


					}
					else
					{
						m_animationTime = !_Lerp ? m_animationTime + Time.deltaTime : Mathf.Lerp(m_animationTime, _Delay + AnimationTime(), Time.deltaTime);
					}
				}
				else
				{
						m_animate = false;
						m_animationTime = 0;
				}
			}
		}

    }
}
