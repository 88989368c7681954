/*
 * Card contract that extends IIdentificable, adding a settable Id to a read-only name, icon, type
 * icon, rarity and description.
 */
using Nordedor.Framework.Components.Panels;
using UnityEngine;

namespace Nordedor.Framework.MetaCards
{
    public interface IGameCard : IIdentificable
    {
        string Name { get; }
        Sprite Icon { get; }
        Sprite TypeIcon { get; }
        GameCardRarity Rarity { get; }
        string Description { get; }
    }
}
