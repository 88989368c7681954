/*
 * Event asset carrying an ArenaMoveEvent payload; its menu label and default file name are
 * capitalized differently from the class.
 */
using Nordedor.Framework.GameEvents.ScriptableObjects;
using UnityEngine;

namespace _Scripts.Events
{
    [CreateAssetMenu(menuName = "Game Events/PLayerMovedArenaRankEvent Event", fileName = "PLayerMovedArenaRankEvent")]
    public class PlayerMovedArenaRankEvent : GameEvent<PlayerMovedArenaRankEvent, ArenaMoveEvent> {

    }
}
