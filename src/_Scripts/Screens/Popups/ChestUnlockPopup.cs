/*
 * Confirms paying to unlock a chest slot. WithParams stores the slot and price and fills the offer
 * view; the unlock click either pays and announces the unlock or sends the player to the shop for
 * that currency.
 */
using System;
using _Scripts.Rewards;
using Nordedor.Framework.Core.Extensions;
using Nordedor.Framework.Currencies;
using Nordedor.Framework.ScreenManager;
using Nordedor.Framework.ScreenManager.Base;

namespace _Scripts.Screens.Popups
{
    [View("ChestUnlockPopup", keepInMemory: true)]
    public class ChestUnlockPopup : BasePopupScreen
    {
        /// <summary>
        /// Static, so listeners hear unlocks from any instance; the sender is the popup.
        /// </summary>
        public static event EventHandler<HeroesChestSlot> OnChestUnlocked; 
        public UI.Shop.ChestOfferDetail OfferDetail;

        private CurrencyChange cost;
	    private HeroesChestSlot chest;


        public ChestUnlockPopup WithParams(HeroesChestSlot chest, CurrencyChange price)
        {
            this.chest = chest;
            this.cost = price;
            OfferDetail.SetChestOffer(chest.Chest.Chest, price, string.Empty);
            return this;
        }

        public void UnlockClick()
        {
            if (cost.Currency.HasEnought(cost.Value, "ChestUnlock"))
            {
                cost.Currency.Value -= cost.Value;
                OnChestUnlocked?.Invoke(this, chest);
                Back();
            }
            else
            {
                // On a shortfall the popup closes and the shop opens scrolled to the missing
                // currency.
                _screenManager.ClosePopup<ChestUnlockPopup>();
                _screenManager.ShowScreen<ShopScreen>().ScrollTo(cost.Currency);
            }
        }
    }
}
