/*
 * Replaces the base energy system's low-energy reaction with an Ok popup titled "Low Stamina" that
 * tells the player to wait, shown through the inherited screen manager.
 */
using _Scripts.Screens.Popups;
using Nordedor.Framework.EnergySystem;
using Nordedor.Framework.EnergySystem.Popups;
using Nordedor.Framework.ScreenManager.GenericPopup;

namespace _Scripts.Game
{
    public class HeroesEnergySystem : MonoEnegrySystem
    {
        protected override void LowEnergyPopup(EnergySystem system)
        {
            _screenManager.ShowScreen<GenericHeroesPopup>().WithParams( GenericPopupType.Ok, "Low Stamina")
                .SetDescription("Don`t have enought stamina wait a bit.");
        }
    }
}
