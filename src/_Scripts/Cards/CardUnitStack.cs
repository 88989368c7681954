/*
 * Serializable pairing of a unit card template with a count, used as the stack type of the
 * card-mode hero army. Clone copies the template and count. ToGeneric rebuilds the stack as a
 * UnitCombat for code that works on the generic template interface.
 */
using System;
using _Scripts.Game.Units;
using _Scripts.Units;
using UnityEngine;

namespace _Scripts.Cards
{
    [Serializable]
    public class CardUnitStack : IUnitStack<UnitTemplateCard>
    {
        [SerializeField] private UnitTemplateCard unitTemplate;
        [SerializeField] private int count;
        public UnitTemplateCard UnitTemplate { get => unitTemplate; set => unitTemplate = value; }
        public int Count { get => count; set => count = value; }
        /// <summary>
        /// Not serialized, and neither Clone nor ToGeneric carries it over, so copies start at
        /// zero.
        /// </summary>
        public int MaxCount { get; set; }

        public CardUnitStack Clone()
        {
            return new CardUnitStack()
            {
                UnitTemplate = UnitTemplate,
                Count = Count
            };
        }

        public IUnitStack<IUnitTemplate> ToGeneric()
        {
            return new UnitCombat()
            {
                Count = count,
                UnitTemplate = unitTemplate
            };
        }
    }
}
