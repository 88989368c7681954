/*
 * Battle setup for a player: the player, an army score, a PersistLoses flag and generic army
 * stacks.
 */
using External_Assets.TBS_Framework.Scripts.Core;
using _Scripts.Units;
using System.Collections.Generic;
namespace _Scripts.Players
{
    public interface IPlayerSetup
    {
        IHeroesPlayer Player { get; }
        float PlayerArmyScore { get; }
        bool PersistLoses { get; }

        /// <summary>
        /// T must implement IUnitTemplate; returns a plain list of stacks.
        /// </summary>
        List<IUnitStack<T>> GetArmy<T>() where T : IUnitTemplate;
    }
}
