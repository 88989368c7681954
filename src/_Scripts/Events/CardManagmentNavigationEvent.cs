/*
 * Defines an event asset whose payload is a NavigationTab value. The asset menu entry also sets
 * the default file name.
 */
using Nordedor.Framework.GameEvents.ScriptableObjects;
using UnityEngine;

namespace _Scripts.Events
{
    [CreateAssetMenu(menuName = "Game Events/CardManagmentNavigationEvent", fileName = "CardManagmentNavigationEvent")]
    public class CardManagmentNavigationEvent: GameEvent<CardManagmentNavigationEvent, NavigationTab>
    {
    }
}
