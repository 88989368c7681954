/*
 * Panel listing special offers on SpecialOfferMonoTemplate cards. Each card gets its offer through
 * SetOffer, and the panel re-raises the card's click and bought events with the panel as sender.
 */
using System;
using Nordedor.Framework.Components.Panels;
using Nordedor.Framework.Shop.ScriptableObjects;

namespace Nordedor.Framework.Shop.MonoBehviours
{
    public class SpecialOffersPanel : GenericItemPanel<SpecialOffer, SpecialOfferMonoTemplate>
    {
        public event EventHandler<SpecialOffer> OnProductClick;
        
        public event EventHandler<SpecialOffer> OnProductBought;
        
        public override void SetupPrefab(SpecialOffer instance, SpecialOfferMonoTemplate prefab)
        {
            prefab.SetOffer(instance);
            prefab._OnProductClick += PrefabOnOnProductClick;
            prefab._OnProductBought += PrefabOnOnProductBought;
        }

        private void PrefabOnOnProductClick(object sender, SpecialOffer e)
        {
            // Raised only if someone listens; the card passed as sender is replaced by the panel.
            OnProductClick?.Invoke(this, e);
        }
        
        private void PrefabOnOnProductBought(object sender, SpecialOffer e)
        {
            OnProductBought?.Invoke(this, e);
        }
    }
}
