/*
 * Event asset type whose payload is a CurrencyChange, created from the Unity asset menu.
 */
using UnityEngine;
using Nordedor.Framework.GameEvents.ScriptableObjects;

namespace Nordedor.Framework.Currencies
{
    [CreateAssetMenu(menuName = "Game Events/CurrencyValueChanged Event")]
    public class CurrencyValueChangedEvent : GameEvent<CurrencyValueChangedEvent, CurrencyChange>
    {

    }
}
