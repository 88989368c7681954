/*
 * Serializable save shapes used by PlayerAccount: account fields plus a list of heroes, each
 * storing its army and spells by asset name. PlayerHero is the concrete hero type; its
 * ClearDeadUnits delegates to the army's RemoveDead.
 */
using System;
using System.Collections.Generic;
using _Scripts.Heroes;
using _Scripts.Players;
using _Scripts.Spells;
using _Scripts.Units;

namespace _Scripts.Game
{
    [Serializable]
    public class PlayerData
    {
        public int Level;
        /// <summary>
        /// Must match the name of one entry in Heroes, or loading fails to find the selected hero.
        /// </summary>
        public string HeroName;
        public int Experience;
        public int Campaing;
        public string Username;
        public List<HeroData> Heroes;
    }

    [Serializable]
    public class HeroData
    {
        public string HeroName;
        public int Level;
        public int Experience;
        public HeroStats Stats;
        public int StatsToDistribute;
        public List<ArmyUnit> Army; 
        public List<string> Spells; 
    }
    
    [Serializable]
    public class ArmyUnit
    {
        public string UnitName;
        public int UnitCount;
    }
    
    [Serializable]
    public class PlayerHero : BasePlayerHero<UnitStack, UnitTemplate, UnitArmy>
    {
        public override void ClearDeadUnits()
        {
            Units.RemoveDead();
        }
    }
}
