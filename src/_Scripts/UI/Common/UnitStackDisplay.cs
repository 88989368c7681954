/*
 * Shows a unit stack as its template in a slot plus an optional count, and keeps the stack for
 * later reads.
 */
using _Scripts.UI.SetupScreen;
using _Scripts.Units;
using TMPro;
using UnityEngine;


namespace _Scripts.UI.Common
{
    public class UnitStackDisplay<T> : MonoBehaviour where T : IUnitTemplate
    {
        public UnitSlot Slot;
        public TextMeshProUGUI CountText;
        public IUnitStack<T> Stack;
        
        public void SetUnit(IUnitStack<T> stack)
        {
            Slot.SetUnit(stack.UnitTemplate);
            Stack = stack;
            // With no count label assigned, only the slot is updated.
            if (CountText != null)
            {
                CountText.text = stack.Count.ToString();
            }
        }
    }
}
