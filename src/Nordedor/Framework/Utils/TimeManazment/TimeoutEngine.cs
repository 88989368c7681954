using System;
using System.Collections.Generic;
using Nordedor.Framework.Core.ObjectPooling;

namespace Nordedor.Framework.Utils.TimeManazment
{
	/// <summary>
	/// Runs delayed callbacks on UnityEngine.Time.time, which is frame time, so they do not advance
	/// across app restarts.
	/// </summary>
	public class TimeoutEngine
	{      
        private PoolFast<TimeoutElement> m_PoolTimeElement;

        private List<TimeoutElement> m_WaitForInit; 

        private readonly List<TimeoutElement> m_sortedList;  

        public TimeoutEngine ()
		{
            this.m_PoolTimeElement=new PoolFast<TimeoutElement>(80,20);
            this.m_WaitForInit = new List<TimeoutElement>(); 
            m_sortedList=new List<TimeoutElement>(); 
		}

        /// <param name="delay">time for trigger</param>
        /// <param name="callBack">callback for trigger action</param>
        /// <returns>time object, if user want to remove trigger, this object is required</returns>
        public TimeoutElement Add(float delay, Action callBack, int repeatTimes= 0)
        {
            TimeoutElement timeoutAction=this.m_PoolTimeElement.GetInstance();
            timeoutAction._ExecuteTime = delay + UnityEngine.Time.time;
            timeoutAction._Delay = delay;
            timeoutAction._RepeatTimes = repeatTimes;
            timeoutAction._CallBack = callBack;
            if (callBack != null)
            { 
                this.AddSortedLinked(timeoutAction);
            }
            return timeoutAction;
        }

        public void Remove(TimeoutElement timeoutElement)
        {
            // The element goes back to the pool, so the caller must not keep using the reference.
            // Pooled only if still scheduled or never scheduled; a running element is pooled by
            // Update.
            if (this.m_sortedList.Remove(timeoutElement) || timeoutElement._CallBack == null)
            {
                this.m_PoolTimeElement.SetToPool(timeoutElement);
            }
        }

        /// <summary>
        /// Keeps the list in ascending execute time. A new element goes before the first one with
        /// an equal time.
        /// </summary>
        private void AddSortedLinked(TimeoutElement timeoutElemenet)
        {
            if (m_sortedList.Count == 0)
            {
                this.m_sortedList.Add(timeoutElemenet);
                return;
            }
          
            int total = this.m_sortedList.Count;
            for (int i = 0; i < total; i++)
            {
                if (m_sortedList[i]._ExecuteTime >= timeoutElemenet._ExecuteTime)
                {
                    this.m_sortedList.Insert(i,timeoutElemenet);  
                    return;
                }    
                if(i == total - 1)
                {
                    this.m_sortedList.Add(timeoutElemenet);  
                }
            }
        }   
       


    /// <summary>
    /// Check sorted linked list and launch funtionality that require time trigger
    /// </summary>
    public void Update()
        {
            if (this.m_sortedList == null)
            {
                return;
            }
            
            
             while (m_sortedList.Count > 0) 
            {
                TimeoutElement currentAction = this.m_sortedList[0];
                
                // The list is sorted, so the first element not yet due ends the scan. An element
                // due exactly now waits until the next frame.
                if (currentAction._ExecuteTime >= UnityEngine.Time.time)
                {
                    break;
                } 
                
                bool repeat = currentAction._RepeatTimes > 0;
                if (repeat)
                {
                    currentAction._RepeatTimes--;
                    // Repeats are queued and re-added after the loop, so they do not change the
                    // list while it is being iterated. They keep their element, so the reference
                    // that Add returned still removes them.
                    this.m_WaitForInit.Add(currentAction);
                }
                
                // Taken off the list before its callback runs, so the callback may remove timeouts.
                this.m_sortedList.RemoveAt(0);
                
                if (currentAction._CallBack != null)
                {
                    try
                    {
                        // Exceptions are logged so that one failing callback does not stop the
                        // others from running.
                        currentAction._CallBack.Invoke();
                    }
                    catch (Exception e)
                    {
                        UnityEngine.Debug.LogError(e);
                    }

                }
                // Returned to the pool right after its last run; Clean resets its fields.
                if (!repeat)
                {
                    this.m_PoolTimeElement.SetToPool(currentAction);
                }
            }

            if (m_WaitForInit.Count > 0)
            {
                for (int i = 0; i < m_WaitForInit.Count; i++)
                {
                    // The repeat interval is measured from the frame it ran, so any lateness
                    // builds up over repeats.
                    this.m_WaitForInit[i]._ExecuteTime = this.m_WaitForInit[i]._Delay + UnityEngine.Time.time;
                    this.AddSortedLinked(this.m_WaitForInit[i]);
                }
                this.m_WaitForInit.Clear();
            }
        }

        public void ShowSort()
        {
             Core.Logging.Log.Debug("=======");
            for (int i = 0; i < m_sortedList.Count; i++)
            {
                 Core.Logging.Log.Debug(m_sortedList[i]._ExecuteTime);
            }
        }


        public void Clear()
        {
            for (int i = 0; i < m_sortedList.Count; i++)
            {
                TimeoutElement element = this.m_sortedList[i];
                this.m_PoolTimeElement.SetToPool(element);
            }
            this.m_sortedList.Clear();
        }
       
    }
}
