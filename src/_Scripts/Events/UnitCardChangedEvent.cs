/*
 * Event asset carrying a UnitCardChange payload, created from the Game Events asset menu.
 */
using _Scripts.Cards;
using Nordedor.Framework.GameEvents.ScriptableObjects;
using UnityEngine;

namespace _Scripts.Events
{
    [CreateAssetMenu(menuName = "Game Events/UnitCardChangedEvent")]
    public class UnitCardChangedEvent : GameEvent<UnitCardChangedEvent, UnitCardChange> {

    }
}
