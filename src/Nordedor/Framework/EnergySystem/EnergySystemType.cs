/*
 * Energy system kinds: Campaing, Arena and Challenge.
 */
using UnityEngine;

namespace Nordedor.Framework.EnergySystem
{
    public enum EnergySystemType
    {
        Campaing,
        Arena,
        Challenge
    }
}
