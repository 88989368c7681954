/*
 * Player account contract covering level, experience, username, heroes, campaign progress and unit
 * costs. Experience is read-only and grows through AddAccountExperience, while hero experience
 * goes through AddHeroExperience. The selected hero is changed through ChnageHero, and the
 * campaign through SetCampaing with an integer.
 */
using _Scripts.Game.Units;
using _Scripts.Heroes;
using _Scripts.Players;
using System.Collections.Generic;

namespace _Scripts.Game
{
    public interface IPlayerAccount
    {
        int Level { get; set; }
        int Experience { get; }
        string Username { get; set; }
        /// <summary>
        /// SelectedHero returns a Hero, while PlayerHero returns the IPlayerHero wrapper, which is
        /// also settable.
        /// </summary>
        Hero SelectedHero { get; }
        IPlayerHero PlayerHero { get; set; }
        List<IPlayerHero> PlayerHeroes { get; }
        ICampaingProgress Progress { get; }
        UnitCosts UnitCosts { get; }

        void ChnageHero(IPlayerHero hero);
        void AddAccountExperience(int exp);
        void AddHeroExperience(int experiance);
        void SetCampaing(int campaing);
        /// <summary>
        /// Returns a bool, so callers can check whether saving succeeded.
        /// </summary>
        bool Save();
    }
}
