/*
 * An event asset, created from the asset menu, whose payload is a GameResult.
 */
using _Scripts.Game;
using Nordedor.Framework.GameEvents.ScriptableObjects;
using UnityEngine;

namespace _Scripts.Events
{
    [CreateAssetMenu(menuName = "Game Events/AfterFightResultEvent")]
    public class AfterFightResultEvent: GameEvent<AfterFightResultEvent, GameResult >{}
}
