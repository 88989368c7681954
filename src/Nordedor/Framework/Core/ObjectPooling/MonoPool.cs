/*
 * Generic pool that clones Prefab into a first-in, first-out queue kept under this object's
 * transform. Start fills the queue with InitPoolSize inactive copies, so Get and Release only work
 * after Start has run. Get takes a copy from the queue, reparents it, sets it up and only then
 * activates it. Release deactivates a copy, cleans it up, moves it back under the pool and queues
 * it again. Subclasses override SetupAction and CelanutAction, or callers pass their own actions
 * to the overloads.
 */
using System;
using System.Collections.Generic;
using NordeDor.BoardMatch3;
using Nordedor.Framework.Core.Logging;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Nordedor.Framework.Core.ObjectPooling
{
    public abstract class MonoPool<T> : MonoBehaviour where T : MonoBehaviour
    {
        public T Prefab;
        public int InitPoolSize;

        private Queue<T> _pool;

        private void Start()
        {
            InitPool();
        }

        private void InitPool()
        {
            _pool = new Queue<T>();
            for (var i = 0; i < InitPoolSize; i++)
            {
                // The prefab is deactivated before cloning, so each copy is created inactive and
                // stays hidden while it waits in the queue.
                Prefab.gameObject.SetActive(false);
                var inst = Instantiate(Prefab, transform).GetComponent<T>();
                _pool.Enqueue(inst);
            }
        }

        private void IncreasePool(int number)
        {
            for (var i = 0; i < number; i++)
            {
                Prefab.gameObject.SetActive(false);
                var inst = Instantiate(Prefab, transform).GetComponent<T>();
                _pool.Enqueue(inst);
            }
        }

        public T Get(Transform parent)
        {
            if (_pool.Count == 0)
            {
                Log.Debug("Increase pool");
                // An empty queue grows by a fixed 500 copies at a time, so a burst of requests
                // pays the instantiation cost once.
                IncreasePool(500);
            }

            var cell = _pool.Dequeue();
            cell.transform.SetParent(parent);

            // Setup runs before SetActive(true), so the copy's OnEnable sees it already
            // configured.
            SetupAction(cell);
            cell.gameObject.SetActive(true);

            return cell;
        }
        
        public T Get(Transform parent, Action<T> iniFunction)
        {
            if (_pool.Count == 0)
            {
                Debug.Log("Increase pool");
                IncreasePool(500);
            }
            
            var cell = _pool.Dequeue();
            cell.transform.SetParent(parent);
            
            // The passed action takes the place of SetupAction, and the virtual hook is not called
            // here.
            iniFunction(cell);
            cell.gameObject.SetActive(true); 

            return cell;
        }

        public void Release(T cell)
        {
            cell.gameObject.SetActive(false);
            // The object is deactivated first, so cleanup always runs while it is hidden.
            CelanutAction(cell);
            cell.transform.SetParent(transform);
            _pool.Enqueue(cell);
        }

        public void Release(T cell, Action<T> celanupAction)
        {
            cell.gameObject.SetActive(false);
            celanupAction(cell);
            cell.transform.SetParent(transform);
            _pool.Enqueue(cell);
        }

        public void Release(object cell, Action<T> celanupAction)
        {
            // A cell of any other type is ignored and never queued.
            if (typeof(T).IsAssignableFrom(cell.GetType()))
            {
                Release((T)cell, celanupAction);
            }
        }

        protected virtual void CelanutAction(T celar)
        {
            return;
        }

        protected virtual void SetupAction(T celar)
        {
            return;
        }
    }

    /// <summary>
    /// Holds an in-pool flag and a cleanup hook for plain C# objects; MonoPool does not use it.
    /// </summary>
    public abstract class PoolObject
    {
        private bool m_InPool;

        public virtual void Clean()
        {

        }

        public virtual bool InPool
        {
            get { return m_InPool; }
            set { m_InPool = value; }
        }

    }
}
