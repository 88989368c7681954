/*
 * A generic, selectable card view that shows an IHeroesCard's details and level, marks whether the
 * card can be upgraded, and forwards use and info clicks as events carrying the card. SetCard must
 * run before Select, because Select reads the stored card. The info button's original color is
 * cached once, in Start or in the first SetCard, so Deselect can restore it after Select has
 * turned it green. Raycast switches whether the background image receives pointer hits, which
 * works only after Start has fetched that image.
 */
using System;
using _Scripts.Cards;
using _Scripts.UI.Cards;
using UnityEngine;
using UnityEngine.UI;
using EventHandler = System.EventHandler;
using IIdentificable = Nordedor.Framework.Components.Panels.IIdentificable;

namespace _Scripts.UI.FightDetailPopup
{
    public class CardBasePrefab<C> : SelectableCardPrefab, IIdentificable, IRaycaster
        where C : IHeroesCard
    {
        public UnitCardsHeader CardDetails;
        public UnitLevelPanel LevelPanel;

        public GameObject UpgradeGraphic;
        public int Id { get; set; }
        private C card;

        public event EventHandler<C> OnCardClick;
        public event EventHandler<C> OnUseClick;
        public event EventHandler<C> OnInfoClick;

        public C Card
        {
            get { return card; }
        }

        private void Start()
        {
            background = GetComponent<Image>();
            CacheInfoButtonColor();
        }

        /// <summary>
        /// The color is read only on the first call. Later calls return early, so the green that
        /// Select sets is never cached as the original color.
        /// </summary>
        private void CacheInfoButtonColor()
        {
            if (infoButtonColorCached)
            {
                return;
            }

            InfoButtonColor = InfoButton.targetGraphic.color;
            infoButtonColorCached = true;
        }

        protected void SetCard(C card)
        {
            this.card = card;
            CardDetails.SetCard(card.Card, card.CardStats);
            LevelPanel.SetLevel(card);
            UpgradeGraphic.SetActive(IsUpgradable(card));
            CacheInfoButtonColor();
            // Resets the info button to "Info" with the cached color for the newly shown card.
            Deselect();
        }

        public override void Select()
        {
            base.Select();

            if (IsUpgradable(card))
            {
                InfoButtonLabel.text = "Upgrade";
                InfoButton.targetGraphic.color = Color.green;
                return;
            }

            InfoButtonLabel.text = "Info";
            InfoButton.targetGraphic.color = InfoButtonColor;
        }

        public override void Deselect()
        {
            base.Deselect();
            InfoButtonLabel.text = "Info";
            InfoButton.targetGraphic.color = InfoButtonColor;
        }

        public override void UseClick()
        {
            OnUseClick?.Invoke(this, card);
        }

        public override void InfoClick()
        {
            base.InfoClick();
            OnInfoClick?.Invoke(this, card);
        }

        /// <summary>
        /// A card is upgradable when its owned count reaches the needed count and its level is
        /// below the maximum. For example, count 10, needed 10, level 3 and max 5 gives true, while
        /// level 5 gives false.
        /// </summary>
        private static bool IsUpgradable(IHeroesCard card)
        {
            return card.CardStats.Count >= card.UpgradeDetails.CardsNeededForNextLevel
                   && card.CardStats.Level < card.UpgradeDetails.MaxLevel;
        }

        private Image background;
        private Color InfoButtonColor;
        private bool infoButtonColorCached;

        /// <summary>
        /// Before Start runs, background is null and the call does nothing.
        /// </summary>
        public void Raycast(bool turnOn)
        {
            if (background != null)
            {
                background.raycastTarget = turnOn;
            }
        }
    }
}
