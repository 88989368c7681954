/*
 * Draws one owned unit card. SetUnitCard must run first, since it stores the card that CardId,
 * Card and infoClick read, and it decides whether the upgrade and level panels or the lock overlay
 * are shown. Click hands listeners the prefab itself, while infoClick hands them the card.
 */
using System;
using DG.Tweening;
using Nordedor.Framework.Core.Extensions;
using UnityEngine;
using UnityEngine.UI;
using _Scripts.Cards;

namespace _Scripts.UI.Cards
{
    public class UnitCardPrefab : MonoBehaviour
    {
        public UnitCardsHeader CardDetails;
        public UnitUpgradePanel UpgradePanel;
        public UnitLevelPanel LevelPanel;
        public Button InfoButton;
        public Image LockedOverlay;
        private IHeroesCard card;
        public event EventHandler<UnitCardPrefab> OnUnitClick;
        public event EventHandler<IHeroesCard> OnUnitInfoClick;
        public int CardId => card.Id;

        public IHeroesCard Card => card;

        public void SetUnitCard(IHeroesCard card, bool unlocked)
        {
            this.card = card;
            CardDetails.SetCard(card.Card, card.CardStats);
            // LockedOverlay is optional, and when assigned it is visible exactly when the card is
            // not unlocked.
            if (LockedOverlay != null)
            {
                LockedOverlay.gameObject.SetActive(!unlocked);
            }
            if (unlocked)
            {
                UpgradePanel.SetUnit(card);
                UpgradePanel.gameObject.Activate();
                LevelPanel.SetLevel(card);
                LevelPanel.gameObject.Activate();
            }
            else
            {
                UpgradePanel.gameObject.Deactivate();
                LevelPanel.gameObject.Deactivate();
            }
        }

        public void ShowInfoButton()
        {
            // Tweens the button's Y scale to 1 over 0.6 seconds; HideInfoButton tweens it back to
            // 0, which flattens it out of sight.
            InfoButton.transform.DOScaleY(1, 0.6f);
        }
        public void HideInfoButton()
        {
            InfoButton.transform.DOScaleY(0, 0.6f);
        }
        public void Click()
        {
            OnUnitClick?.Invoke(this, this);
        }

        public void infoClick()
        {
            OnUnitInfoClick?.Invoke(this, card);
        }
    }
}
