/*
 * Holds battle outcomes as one PlayerResult per player, each with a win flag, an army score and
 * per-unit combat entries.
 */
using System.Collections.Generic;
using System.Linq;
using _Scripts.Game.Units;
using _Scripts.Units;
using External_Assets.TBS_Framework.Scripts.Core;

namespace _Scripts.Game
{
    public class GameResult
    {
        public List<PlayerResult> Result;
    }

    public class PlayerResult
    {
        public IHeroesPlayer Player;
        public float PlayerArmyScore;
        public List<UnitCombat> UnitState = new List<UnitCombat>();
        public bool Win;

        public void AddCasualty(IUnitTemplate combat, int lost)
        {
            // Adds the loss to the first entry whose template is equal to the given one; with no
            // match nothing changes.
            var unitCombat = UnitState.FirstOrDefault(x => x.UnitTemplate.Equals(combat));
            if (unitCombat != null)
            {
                unitCombat.Count += lost;
            }
        }

        public int GetUnitsKilled()
        {
            // Counts the entries flagged Dead, not the units within them.
            return UnitState.Count(x => x.Dead);
        }
    }
}
