using System;
using System.Collections.Generic;
using Nordedor.Framework.Core.ObjectPooling;
using UnityEngine;

namespace Nordedor.Framework.Utils.TimeManazment
{
    /// <summary>
    /// Manager for manage update function(maximal priority will be often called). Its for internal use.Update function can be add in 2 way,
    /// first way: As event - aded by Add(Action function) each frame function will be called. But this way can be list of events and its real bottleneck. Execute order is terrible.
    /// Second way by Add(Action function, float time) - For this funtion use TimeoutEngine. Optimalization for update. TimeoutEngine make prority que, for long interval (in 10seconds) execute order, its really whorst. Its good to conditional logic.
    /// </summary>
    internal class UpdateSingleton
    {

        private readonly TimeoutEngine m_TimeoutEngine;
        
        private Action m_Update;
        
        //Zabrani viacerym eventom v update funckii
        private readonly Dictionary<Action, TimeoutElement> m_UniqueActions;

        private static UpdateSingleton m_Instance;

        public UpdateSingleton()
        {
            this.m_UniqueActions=new Dictionary<Action, TimeoutElement>();
            this.m_TimeoutEngine=new TimeoutEngine();
        }
        
        public static UpdateSingleton Instance
        {
            get
            {
                if (m_Instance == null)
                {
                    m_Instance = new UpdateSingleton();
                }
                return m_Instance;
            }
        }
        /// <summary>
        /// int.MaxValue repeats makes it run effectively forever, every 'time' seconds. A function
        /// added again is ignored, even with a different interval.
        /// </summary>
        public void Add(Action function,float time)
        {
            if (!this.m_UniqueActions.ContainsKey(function))
            {
                // The element is stored so that Remove can find the timeout again.
                this.m_UniqueActions[function]=this.m_TimeoutEngine.Add(time,function,int.MaxValue);
            } 
        }
        
        public void Add(Action function)
        {
            if (!this.m_UniqueActions.ContainsKey(function))
            {
                m_Update += function;
                // A null value marks a per-frame function instead of a timeout.
                this.m_UniqueActions[function] = null;
            } 
        } 

        public void Remove(Action function)
        {
            if (this.m_UniqueActions.ContainsKey(function))
            {
                TimeoutElement element = this.m_UniqueActions[function];
                if (element == null)
                {
                    m_Update -= function;
                }
                else
                {
                    this.m_TimeoutEngine.Remove(element);
                }  
                this.m_UniqueActions.Remove(function);
            } 
        }


        public void CoreUpdate()
        {
            // Per-frame functions run before the due timeouts.
            this.m_Update?.Invoke();
            this.m_TimeoutEngine.Update();
        }
    }
}
