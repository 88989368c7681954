/*
 * Counts down a duration built with AddSeconds and AddMinutes, showing the remaining time on
 * _Label each frame and calling the callback once the finish moment passes. Timing uses the UTC
 * clock, so it does not depend on Time.timeScale.
 */
using System;

using Nordedor.Framework.Core.Helpers;

using UnityEngine;
using UnityEngine.UI;

namespace Nordedor.Framework.Components
{
	public class CountdownTimerScript : MonoBehaviour
	{
		public Text _Label;

		private DateTime m_finishDateTime;

		private Action m_finishedCallaback;

		private TimeSpan m_time;

		private bool m_running;

		private bool m_Paused;

		public void TimerStart()
		{
			// m_time is kept, so calling TimerStart again restarts from the stored duration.
			m_finishDateTime = DateTime.UtcNow.Add(m_time);
			m_running = true;
		}

		public void TimerStop()
		{
			m_running = false;
			m_time = default(TimeSpan);
		}

		public void Pause()
        {
			if (m_running)
			{
				m_running = false;
				m_Paused = true;
				// The remaining time is stored in m_time; Resume adds it to the current UTC time.
				m_time = m_finishDateTime - DateTime.UtcNow;
			}
		}

		public void Resume()
        {
			if (m_Paused)
			{
				m_finishDateTime = DateTime.UtcNow.Add(m_time);
				m_running = true;
			}
		}

		public CountdownTimerScript AddCallback(Action method)
		{
			m_finishedCallaback = method;
			return this;
		}

		public CountdownTimerScript AddSeconds(int seconds)
		{
			// Durations add up: AddMinutes(1).AddSeconds(30) gives 90 seconds.
			m_time = m_time.Add(new TimeSpan(0, 0, seconds));
			return this;
		}

		public CountdownTimerScript AddMinutes(int minutes)
		{
			m_time = m_time.Add(new TimeSpan(0, minutes, 0));
			return this;
		}

		private void Update()
		{
			if (m_running)
			{
				if (m_finishDateTime < DateTime.UtcNow)
				{
					m_running = false;
					if (m_finishedCallaback != null)
					{
						m_finishedCallaback();
					}
				}
				else
				{
					_Label.text = DateTimeHelper.FormatTimeIntervalCountdown(
						
						(float)(m_finishDateTime - DateTime.UtcNow).TotalSeconds);
				}
			}
		}
	}
}
