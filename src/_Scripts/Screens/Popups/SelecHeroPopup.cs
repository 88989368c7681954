/*
 * Hero-selection popup. When its panel reports a chosen hero, it closes itself and opens the
 * difficulty popup.
 */
using _Scripts.Players;
using _Scripts.UI.SelectHeroPopup;
using Nordedor.Framework.ScreenManager.Base;
using Zenject;

namespace _Scripts.Screens.Popups
{
    [Nordedor.Framework.ScreenManager.View("SelecHeroPopup")]
    public class SelecHeroPopup : BasePopupScreen
    {

        public SelectHeroPanel HeroSelection;
        [Inject] private PlayerDetails player;


        void Start()
        {
            // Subscribed once in Start, so the handler is attached a single time for this
            // instance.
            HeroSelection.OnSellectlClick += OnSelectClicked;
        }

        public override void Init(ScreenInitParams initParams)
        {
            base.Init(initParams);
        }

        private void OnSelectClicked(object sender, IPlayerHero hero)
        {
            _screenManager.ClosePopup<SelecHeroPopup>();
            _screenManager.ShowScreen<SelectDifficultyPopup>();
        }
    }
}
