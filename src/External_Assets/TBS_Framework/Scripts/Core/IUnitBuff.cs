/*
 * Stat modifier with a mutable Duration. Setup sets the duration and a value, the setters fill in
 * the color, icon and text, and Apply and Undo act on a unit. ModifiiedStat names the affected
 * UnitStatType.
 */
using _Scripts.Units;
using UnityEngine;

namespace External_Assets.TBS_Framework.Scripts.Core
{
    public interface IUnitBuff
    {
        int Duration { get; set; }
        Color BuffColor { get; }
        Sprite BuffIcon { get; }
        string Description { get; }
        UnitStatType ModifiiedStat { get; }


        void Setup(int duration,int value);
        void SetColor(Color color);
        void SetIcon(Sprite icon);
        void SetDescription(string desc);

        void Apply(IUnit unit);

        void Undo(IUnit unit);
       
    }
}
