/*
 * Event asset carrying a SpellCardChange payload, created from the Game Events asset menu.
 */
using _Scripts.Cards.Spells;
using Nordedor.Framework.GameEvents.ScriptableObjects;
using UnityEngine;

namespace _Scripts.Events
{
    [CreateAssetMenu(menuName = "Game Events/SpellCardChangeEvent")]
    public class SpellCardChangeEvent : GameEvent<SpellCardChangeEvent, SpellCardChange> {

    }
}
