/*
 * Serializable save record of the whole player: level, selected hero name, experience, username,
 * score, heroes, army stacks and spell ids.
 */
using System.Collections.Generic;

namespace _Scripts.Players
{
    [System.Serializable]
    public struct PlayerDetailsData
    {
        public int Level;
        /// <summary>
        /// HeroName is a string, presumably matched against HeroDetails.HeroName in Heroes.
        /// </summary>
        public string HeroName;
        public int Experience;
        public string Username;
        public int Score;
        public List<HeroDetails> Heroes;
        public List<CardStack> PlayerArmy;
        public List<int> PlayerSpells;
    }
}
