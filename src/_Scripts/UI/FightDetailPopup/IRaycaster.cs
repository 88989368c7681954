/*
 * Contract that turns raycasting on or off through a bool.
 */
using UnityEngine;

namespace _Scripts.UI.FightDetailPopup
{
    public interface IRaycaster
    {
        void Raycast(bool turnOn);
    }
}
