/*
 * Defines typed event assets: listeners are held in a list and called with a payload. The
 * self-referencing TDerived parameter lets += and -= return the derived type, so evt += handler
 * assigns back the same asset.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Nordedor.Framework.GameEvents.ScriptableObjects
{
    [CreateAssetMenu(menuName = "Game Events/Game Event")]
    public abstract class GameEvent<TDerived, T> : GameEvent
        where TDerived : GameEvent<TDerived, T>
    {
        
        private readonly List<Action<T>> _listeners = new List<Action<T>>();


        public void Invoke(T sender)
        {
            // Runs the newest listener first; walking backwards lets a listener unlisten itself
            // during Invoke without skipping others.
            for (var i = _listeners.Count - 1; i >= 0; i--)
            {
                _listeners[i].Invoke(sender);
            }
        }

        public void Listen(Action<T> listener)
        {
            // A delegate already listening is not added twice.
            if (_listeners.Contains(listener))
            {
                return;
            }

            _listeners.Add(listener);
        }

        public void Unlisten(Action<T> listener)
        {
            _listeners.Remove(listener);
        }

        
        public static TDerived operator +(GameEvent<TDerived, T> signal, Action<T> listener)
        {
            signal.Listen(listener);
            return (TDerived) signal;
        }

        public static TDerived operator -(GameEvent<TDerived, T> signal, Action<T> listener)
        {
            signal.Unlisten(listener);
            return (TDerived) signal;
        }
    }

    public abstract class GameEvent : ScriptableObject
    {
    }
}
