/*
 * Event asset type carrying insufficient-currency arguments, created from the Unity asset menu.
 */
using UnityEngine;
using Nordedor.Framework.GameEvents.ScriptableObjects;

namespace Nordedor.Framework.Currencies
{
    [CreateAssetMenu(menuName = "Game Events/InsufficientCurrencyEvent")]
    public class InsufficientCurrencyEvent : GameEvent<InsufficientCurrencyEvent, InsuficcientCurencyArgs>
    {
    }
}
