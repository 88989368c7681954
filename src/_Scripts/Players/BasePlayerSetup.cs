/*
 * A generic setup for one side's army, held as a list of unit stacks. Its virtual hooks return
 * defaults (level 1, position -1, score 1) that subclasses can override.
 */
using System.Collections.Generic;
using System.Linq;
using _Scripts.Units;
using External_Assets.TBS_Framework.Scripts.Core;

namespace _Scripts.Players
{
    public class BasePlayerSetup<T,S>: IPlayerSetup where T: IUnitTemplate where S: IUnitStack<T>
    {
        public IHeroesPlayer Player { get; set; }

        public List<S> Units;
        public bool PersistLoses { get; set; }
        public float PlayerArmyScore => GetArmyScore();

        public List<IUnitStack<T1>> GetArmy<T1>() where T1 : IUnitTemplate
        {
            // Each cast throws InvalidCastException unless S implements IUnitStack<T1>.
            return Units.Select(x => (IUnitStack<T1>)x).ToList();
        }

        public virtual int GetUnitLevel(T unit)
        {
            return 1;
        }

        public virtual int GetUnitPosition(T unit)
        {
            return -1;
        }

        public virtual float GetArmyScore()
        {
            return 1;
        }
    }
}
