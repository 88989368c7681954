/*
 * A screen that lists every unit card from the card service in a cards panel. The panel is built
 * once, by whichever of OnCreate or Init runs first, with the initialised flag guarding against a
 * second build; each later Init refreshes it instead. Clicking a unit shows its info button and
 * hides the one shown before, and clicking info hides it and clears the tracked card.
 */
#region

using System.Linq;
using _Scripts.Cards;
using _Scripts.UI.Cards;
using DG.Tweening;
using Nordedor.Framework.ScreenManager;
using Nordedor.Framework.ScreenManager.Base;
using UnityEngine;

#endregion

namespace _Scripts.Screens.Popups
{
    public class UnitManagmentScreen : ScreenView
    {
        public HeroesCardUnitService CardService;
        public UnitCardsPanel CardsPanel;
        private UnitCardPrefab InfoDispayied;
        private bool initialised;

        public override void Back()
        {
            _screenManager.ShowScreen<MainMenuScreen>();
        }

        /// <summary>
        /// On a second or later Init the panel is refreshed rather than rebuilt, so it reflects the
        /// service's current card data.
        /// </summary>
        public override void Init(ScreenInitParams initParams)
        {
            base.Init(initParams);
            if (!initialised)
            {
                initialised = true;
                CardsPanel.Initialise(CardService.GetAllCards().Select(x => CardService.GetHeroesCard(x)).ToList());
            }
            else
            {
                CardsPanel.Refresh(CardService.GetAllCards().Select(x => CardService.GetHeroesCard(x)).ToList());
            }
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
        /// Handlers are attached while enabled and removed on disable, so a disabled screen
        /// receives no panel clicks.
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

        public void SpellsClick()
        {
            _screenManager.ShowScreen<SpellManagmentScreen>();
        }


        /// <summary>
        /// InfoDispayied tracks the single card whose info button is visible, so at most one is
        /// shown at a time.
        /// </summary>
        private void UnitClick(object sender, UnitCardPrefab card)
        {
            InfoDispayied?.HideInfoButton();
            card.ShowInfoButton();
            InfoDispayied = card;
        }

        private void InfoClick(object sender, IHeroesCard card)
        {
            InfoDispayied?.HideInfoButton();
            InfoDispayied = null;
        }
    }
}
