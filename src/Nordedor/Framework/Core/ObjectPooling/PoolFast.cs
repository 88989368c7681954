/*
 * Pools instances of T made through their parameterless constructor. Instances are handed out from
 * a list by an index, and the list grows by a fixed step when needed.
 */
using System;
using System.Collections.Generic;

namespace Nordedor.Framework.Core.ObjectPooling
{
    internal class PoolFast<T> where T : PoolObject
    {
        /// <summary>
        /// Slots below m_pointer are handed out. GetInstance takes the slot at m_pointer, and
        /// SetToPool writes the returned object into the slot just below it.
        /// </summary>
        private int m_pointer;
        private readonly int m_sizeAdd;
        
        private int m_size;
        private readonly List<T> m_pool;

        private readonly Type poolType;

        public PoolFast(int size = 20, int addSize =10)
        {
            m_pool = new List<T>();
            m_sizeAdd = addSize;
            poolType = typeof(T);

            for (int i = 0; i < size; i++)
            {
                T t = (T) Activator.CreateInstance(poolType);
                   
                m_pool.Add(t);
            }
        }


        public T GetInstance()
        {
            if (m_size == m_pointer)
            {
                for (int i = 0; i < m_sizeAdd; i++)
                {
                    T t = (T) Activator.CreateInstance(poolType);
                    
                    m_pool.Add(t);
                }

                m_size += m_sizeAdd;
            }

            T usedT = m_pool[m_pointer];

            m_pointer++;
            usedT.InPool = false;

            return usedT;
        }

        public void SetToPool(T obj)
        {
            // The InPool flag makes a second return of the same object do nothing, so the pointer
            // does not move twice.
            if (!obj.InPool)
            {
                obj.InPool = true;
                obj.Clean();

                m_pointer--;

                m_pool[m_pointer] = obj;
            }
        }
    }

}
