/*
 * Fills a generic item panel with buff icons, handing each buff to its icon through SetBuff.
 */
using External_Assets.TBS_Framework.Scripts.Core;
using Nordedor.Framework.Components.Panels;
using Nordedor.Synchronized;

namespace _Scripts.UI.CombatScreen
{
    public class BuffIconPanel : GenericItemPanel<IUnitBuff, BuffIcon>
    {
        public override void SetupPrefab(IUnitBuff instance, BuffIcon prefab)
        {
            prefab.SetBuff(instance);
        }
    }
}
