/*
 * Keeps a serializable list of unit stacks and merges them by template. AddStack adds a stack's
 * count into the first stack whose UnitTemplate equals its own, and appends it only when no stack
 * matches, so stacks added this way hold one entry per template. RemoveDead drops stacks at zero
 * or negative count, and Remove deletes the first stack of a given template.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using _Scripts.Units;
using JetBrains.Annotations;
using UnityEngine;

namespace _Scripts.Units
{
    [Serializable]
    public abstract class BaseArmy<S,T> : IUnitArmy<S,T> where S :IUnitStack<T> where T:IUnitTemplate
    {
        [SerializeField] 
        private List<S> army;

        public List<S> Army => army;

        public abstract BaseArmy<S, T> Clone();
        public BaseArmy()
        {
            this.army = new List<S>();
        }

        /// <summary>
        /// ToList copies the array, so later writes to it don't reach the army.
        /// </summary>
        public BaseArmy(params S[] rewards)
        {
            army = rewards.ToList();
        }
        
        public BaseArmy([NotNull] IEnumerable<S> collection)
        {
            army = collection.ToList();
        }

        public virtual void AddStack(S stack)
        {
            var existing = Army.FirstOrDefault(x => x.UnitTemplate.Equals(stack.UnitTemplate));
            if (existing != null)
            {
                existing.Count += stack.Count;
            }
            else
            {
                Army.Add(stack);
            }
        }

        public virtual void RemoveDead()
        {
            Army.RemoveAll(x => x.Count <= 0);
        }

        public virtual void Remove(T unit)
        {
            var existing = Army.FirstOrDefault(x => x.UnitTemplate.Equals(unit));
            if (existing != null)
            {
                Army.Remove(existing);
            }
        }
    }
}
