/*
 * Event asset carrying a HeroLevelUpArgs payload, created from the Game Events asset menu.
 */
using Nordedor.Framework.GameEvents.ScriptableObjects;
using UnityEngine;

namespace _Scripts.Events
{
    [CreateAssetMenu(menuName = "Game Events/PlayerHeroLevelUp Event")]
    public class PlayerHeroLevelUpEvent : GameEvent<PlayerHeroLevelUpEvent, HeroLevelUpArgs> {

    }
}
