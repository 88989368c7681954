/*
 * Lists unit templates as UnitSlot items, and SetUnit fills each item with its template.
 */
using _Scripts.Units;
using Nordedor.Framework.Components.Panels;
using UnityEngine;
using UnityEngine.Events;

namespace _Scripts.UI.SetupScreen
{
    public class UnitsPanel : GenericItemPanel<UnitTemplate, UnitSlot>
    {
        public override void SetupPrefab(UnitTemplate instance, UnitSlot prefab)
        {
            prefab.SetUnit(instance);
        }
    }
}
