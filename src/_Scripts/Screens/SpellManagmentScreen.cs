/*
 * Shows every spell card in a cards panel and tracks the one card that currently shows its info
 * button. The panel is built once by whichever of OnCreate or Init runs first, guarded by
 * initialised. Later Init calls refresh it with fresh cards from the service.
 */
using System.Linq;
using _Scripts.Cards.Spells;
using _Scripts.Screens.Popups;
using _Scripts.UI.Cards;
using Nordedor.Framework.ScreenManager;
using Nordedor.Framework.ScreenManager.Base;

namespace _Scripts.Screens
{
    public class SpellManagmentScreen : ScreenView
    {
        public HeroesSpellCardService CardService;
        public UnitCardsPanel CardsPanel;
        private bool initialised = false;
        private UnitCardPrefab InfoDispayied;
        public override void Back()
        {
            _screenManager.ShowScreen<MainMenuScreen>();
        }

        public override void Init(ScreenInitParams initParams)
        {
            base.Init(initParams);
            // Init returns after the first build, so the panel isn't also refreshed in the same
            // call.
            if(!initialised)
            {
                initialised = true;
                CardsPanel.Initialise(CardService.GetAllCards().Select(x => CardService.GetHeroesCard(x)).ToList());
                return;
            }

            CardsPanel.Refresh(CardService.GetAllCards().Select(x => CardService.GetHeroesCard(x)).ToList());
        }

        public override void OnCreate()
        {
            base.OnCreate();
            if (!initialised)
            {
                initialised = true;
                CardsPanel.Initialise(CardService.GetAllCards().Select(x => CardService.GetHeroesCard(x)).ToList());
            }
        }

        /// <summary>
        /// Click handlers are attached only while the screen is enabled.
        /// </summary>
        private void OnEnable()
        {
            CardsPanel.OnUnitClick += UnitClick;
            CardsPanel.OnUnitInfoClick += InfoClick;

        }

        private void OnDisable()
        {
            CardsPanel.OnUnitClick -= UnitClick;
            CardsPanel.OnUnitInfoClick -= InfoClick;
        }

        public void UnitsClick()
        {
            _screenManager.ShowScreen<UnitManagmentScreen>();
        }

        /// <summary>
        /// Hides the info button on the previously selected card before showing it on the clicked
        /// one, so only one card shows it at a time.
        /// </summary>
        private void UnitClick(object sender, UnitCardPrefab card)
        {
            InfoDispayied?.HideInfoButton();
            card.ShowInfoButton();
            InfoDispayied = card;
        }

        /// <summary>
        /// Opening info clears the selection and hides the button.
        /// </summary>
        private void InfoClick(object sender, Cards.IHeroesCard card)
        {
            InfoDispayied?.HideInfoButton();
            InfoDispayied = null;
        }
    }
}
