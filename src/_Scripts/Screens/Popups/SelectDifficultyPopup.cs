/*
 * Stores the chosen campaign difficulty on the player account, then replaces this popup with the
 * campaign screen.
 */
using _Scripts.Game;
using Nordedor.Framework.ScreenManager.Base;
using Zenject;

namespace _Scripts.Screens.Popups
{
    [Nordedor.Framework.ScreenManager.View("SelectDifficultyPopup")]
    public class SelectDifficultyPopup : BasePopupScreen
    {
        [Inject] IPlayerAccount player;


        public void CampaingSelect(int diff)
        {
            // The difficulty is set before the campaign screen opens, so that screen sees the new
            // value.
            player.SetCampaing(diff);
            _screenManager.ClosePopup<SelectDifficultyPopup>();
            _screenManager.ShowScreen<CampaingScreen>();
        }
    }
}
