/*
 * Player-owned card combining static card data, dynamic stats and upgrade details, plus
 * IsUpgradable and IsFullyUpgraded flags.
 */
using Nordedor.Framework.MetaCards;
using UnityEngine;

namespace _Scripts.Cards
{
    public interface IHeroesCard
    {
        /// <summary>
        /// Id is read-only here, while Card, CardStats and UpgradeDetails can be replaced.
        /// </summary>
        int Id { get; }
        IGameCard Card { get; set; }
        IGameCardDynamicStats CardStats { get; set; }
        IGameCardUpgrade UpgradeDetails { get; set; }

        bool IsUpgradable { get; }
        bool IsFullyUpgraded { get; }
    }
}
