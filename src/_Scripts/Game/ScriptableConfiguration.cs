/*
 * Asset, created from the Heroes/Config/Configuration menu, that bundles default heroes and cards
 * with the level, unit, hero, arena rank and notification configurations. HeroConfig supplies the
 * mana fill cost and time used by PlayerHeroManaDetails.
 */
using Nordedor.Framework.UnityComponents.Components.ScriptableObjects;
using _Scripts.Heroes;
using _Scripts.Rewards;
using _Scripts.UI.Notifications;
using _Scripts.Units;
using _Scripts.Game.Progress;
using UnityEngine;

namespace _Scripts.Game
{
    [CreateAssetMenu(menuName = "Heroes/Config/Configuration", fileName = "ScriptableConfiguration")]
    public class ScriptableConfiguration : ScriptableObject
    {
        public Hero[] DefaultHeroes;
        public UnitCardRewardAmount[] DefaultCards;
        public LevelConfiguartion HeroLevelConfig;
        public UnitConfigurations UnitConfig;
        public HeroConfigurations HeroConfig;
        public ArenaRankConfiguration ArenaConfig;
        public MiniNotificationTypes MiniNotificationsConfig;
        public ScriptableObject[] ObjectsToInjectPlayerDetails;
    }
}
