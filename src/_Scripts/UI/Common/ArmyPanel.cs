/*
 * Adapts lists of UnitStack or CardUnitStack into generic unit stacks so one panel can show either
 * kind; each entry's display is filled through SetUnit.
 */
using System.Linq;
using System.Collections.Generic;
using _Scripts.Cards;
using _Scripts.Units;
using Nordedor.Framework.Components.Panels;

namespace _Scripts.UI.Common
{
    public class ArmyPanel : GenericItemPanel<IUnitStack<IUnitTemplate>, UnitTemplateStackDisplay>
    {
        public override void SetupPrefab(IUnitStack<IUnitTemplate> instance, UnitTemplateStackDisplay prefab)
        {
            prefab.SetUnit(instance);
        }

        public void Create(List<UnitStack> units)
        {
            // ToGeneric converts each stack, and the converted list goes to the Create overload
            // for generic stacks.
            var genereicUnits = units.Select(x => x.ToGeneric()).ToList();
            Create(genereicUnits);
        }

        public void Create(List<CardUnitStack> units)
        {
            var genereicUnits = units.Select(x => x.ToGeneric()).ToList();
            Create(genereicUnits);
        }
    }
}
