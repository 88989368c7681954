/*
 * Groups a unit with its turn-order slots and a list of transforms, and both lists start empty
 * rather than null.
 */
using System.Collections.Generic;
using External_Assets.TBS_Framework.Scripts.Core;
using UnityEngine;

namespace _Scripts.UI.CombatScreen
{
    public class UnitScrollSlot
    {
        public IUnit Unit;
        public List<UnitTurnOrderSlot> Slot = new List<UnitTurnOrderSlot>();
        public List<Transform> Following = new List<Transform>();
    }
}
