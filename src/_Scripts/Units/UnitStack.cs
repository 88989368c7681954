using System;
using _Scripts.Game.Units;
using UnityEngine;

namespace _Scripts.Units
{
    /// <summary>
    /// A stack of one UnitTemplate, as kept in a legacy hero's army.
    /// </summary>
    [Serializable]
    public class UnitStack : IUnitStack<UnitTemplate>
    {
        [SerializeField] private UnitTemplate unitTemplate;
        [SerializeField] private int count;

        public UnitTemplate UnitTemplate { get => unitTemplate; set => unitTemplate = value; }
        public int Count { get => count; set => count = value; }

        /// <summary>
        /// Same template, own count, so battle losses on the copy leave this stack alone.
        /// </summary>
        public UnitStack Clone()
        {
            return new UnitStack { UnitTemplate = UnitTemplate, Count = Count };
        }

        public IUnitStack<IUnitTemplate> ToGeneric()
        {
            return new UnitCombat { Count = count, UnitTemplate = unitTemplate };
        }
    }
}
