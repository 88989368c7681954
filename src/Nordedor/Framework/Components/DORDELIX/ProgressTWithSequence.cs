namespace Nordedor.Framework.Components.DORDELIX
{
	/// <summary>
	/// A 0..1 progress run again and again: a first delay, a delay between runs and, after every
	/// RepeatSequence runs, the sequence delay. Repeats below 0 go on for ever; 0 plays one run.
	/// </summary>
	public class ProgressTWithSequence
	{
		private int m_Repeats = -1;
		private float m_Delay;
		private float m_FirstDelay;
		private int m_RepeatSequence;
		private float m_SequenceDelay;

		private float m_T;
		private float m_Wait;
		private int m_Runs;
		private int m_RunsInSequence;
		private bool m_Completed;

		public void SetSettings(int repeats, float delay, float firstDelay, int repeatSequence, float sequenceDelay)
		{
			m_Repeats = repeats;
			m_Delay = delay;
			m_FirstDelay = firstDelay;
			m_RepeatSequence = repeatSequence;
			m_SequenceDelay = sequenceDelay;
			Reset(true);
		}

		public void Reset(bool withFirstDelay)
		{
			m_T = 0;
			m_Runs = 0;
			m_RunsInSequence = 0;
			m_Completed = false;
			m_Wait = withFirstDelay ? m_FirstDelay : 0;
		}

		public void SetT(float t)
		{
			m_T = t;
		}

		public void SetFirstTimeDelay(float delay)
		{
			m_Wait = delay;
		}

		public bool IsCompleted()
		{
			return m_Completed;
		}

		public bool IsProgressing()
		{
			return !m_Completed && m_Wait <= 0;
		}

		/// <summary>
		/// Moves by step (a share of one run) once the wait, counted in deltaTime seconds, is over.
		/// </summary>
		public float Update(float step, float deltaTime)
		{
			if (m_Completed)
				return 1;
			if (m_Wait > 0)
			{
				m_Wait -= deltaTime;
				return m_T;
			}

			m_T += step;
			if (m_T < 1)
				return m_T;

			m_Runs++;
			m_RunsInSequence++;
			m_T = 0;
			if (m_Repeats >= 0 && m_Runs > m_Repeats)
			{
				m_Completed = true;
			}
			else if (m_RepeatSequence > 0 && m_RunsInSequence >= m_RepeatSequence)
			{
				m_RunsInSequence = 0;
				m_Wait = m_SequenceDelay;
			}
			else
			{
				m_Wait = m_Delay;
			}
			return 1;
		}
	}
}
