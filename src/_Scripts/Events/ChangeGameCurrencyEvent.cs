/*
 * Event asset carrying an InGameReward payload. The Game Events asset menu makes instances
 * creatable in the editor.
 */
using Nordedor.Framework.Currencies.ScriptableObjects;
using Nordedor.Framework.GameEvents.ScriptableObjects;
using UnityEngine;

namespace _Scripts.Events
{
    [CreateAssetMenu(menuName = "Game Events/ChangeGameCurrencyEvent Event")]
    public class ChangeGameCurrencyEvent : GameEvent<ChangeGameCurrencyEvent, InGameReward> {

    }
}
