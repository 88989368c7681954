/*
 * Player hero for the card mode that also acts as a game card, taking its name, icons, rarity and
 * description from its Hero asset. Its Id is the hash code of that asset's name, and assignments
 * to it are ignored. ClearDeadUnits is overridden to do nothing.
 */
using System;
using System.Collections.Generic;
using Nordedor.Framework.MetaCards;
using UnityEngine;
using _Scripts.Heroes;
using _Scripts.Players;
using _Scripts.Units;
using Nordedor.Framework.Components.Panels;

namespace _Scripts.Cards
{
    [Serializable]
    public class CardsPlayerHero : BasePlayerHero<CardUnitStack, UnitTemplateCard, UnitCardArmy>, IGameCard, IIdentificable
    {
 
        public int Id
        {
            get
            {
               return Hero.name.GetHashCode();
            }
            set
            {
            }
        }

        /// <summary>
        /// Both dictionaries map integer keys to integer values, and both start empty for each new
        /// hero.
        /// </summary>
        public Dictionary<int, int> CardLevels = new Dictionary<int, int>();
        public Dictionary<int, int> StackPositions = new Dictionary<int, int>();


        public override void ClearDeadUnits()
        {
        }
        public string Name => Hero.Name;
        public Sprite Icon => Hero.Icon;
        public Sprite TypeIcon => Hero.Type.Icon;
        public GameCardRarity Rarity => Hero.Rarity;
        public string Description => Hero.Description;
    }
}
