/*
 * Army slot for one unit stack; its remove and unit clicks invoke public delegate fields with the
 * displayed Stack cast to UnitStack.
 */
using System;
using _Scripts.Units;
using UnitStack = _Scripts.Units.UnitStack;

namespace _Scripts.UI.Common
{
    public class HeroArmyUnitSlot : UnitStackDisplay<UnitTemplate>
    {
        public EventHandler<UnitStack> OnRemoveClick;

        public EventHandler<UnitStack> OnUnitClick;

        public void RemoveClick()
        {
            OnRemoveClick?.Invoke(this, (UnitStack)this.Stack);
        }

        public void UnitClick()
        {
            OnUnitClick?.Invoke(this, (UnitStack)this.Stack);
        }
    }
}
