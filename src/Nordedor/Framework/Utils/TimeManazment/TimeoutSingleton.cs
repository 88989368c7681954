using System;

namespace Nordedor.Framework.Utils.TimeManazment
{
    /// <summary>
    /// Static access to a shared TimeoutEngine. The engine is created only when XUpdateFunction is
    /// first read.
    /// </summary>
    public class TimeoutSingleton
    {
        private static TimeoutEngine m_TimeoutEngine;
        
       /// <summary>
       /// Function for add to update function. Called from different script file.
       /// </summary>
        public static Action XUpdateFunction
        {
            get
            {
                if (m_TimeoutEngine == null)
                {
                    m_TimeoutEngine=new TimeoutEngine();
                }
                // Something has to call this delegate every frame, or no timeout ever fires.
                return m_TimeoutEngine.Update;
            }
        }

        /// <param name="delay">time for trigger</param>
        /// <param name="callBack">callback for trigger action</param>
        /// <returns>time object, if user want to remove trigger, this object is required</returns>
        public static TimeoutElement Add(float delay, Action callBack, int repeatTimes= 0)
        {
            // Throws NullReferenceException if XUpdateFunction has not been read yet.
            return m_TimeoutEngine.Add(delay,callBack, repeatTimes);
        }

        public static void Remove(TimeoutElement timeoutElement)
        {
            m_TimeoutEngine.Remove(timeoutElement);
        }

      

    }
}
