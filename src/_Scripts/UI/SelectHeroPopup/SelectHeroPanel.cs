/*
 * Lists the player's heroes as HeroDetailsPanel items. Each item's click is raised again as
 * OnSellectlClick, with the clicked panel as sender.
 */
using System;
using _Scripts.Consumables;
using _Scripts.Players;
using _Scripts.Spells;
using _Scripts.UI.Common;
using _Scripts.UI.GameView;
using DG.Tweening;
using Nordedor.Framework.Components;
using Nordedor.Framework.Components.Panels;
using Nordedor.Framework.Core.Extensions;
using Nordedor.Framework.Core.Logging;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace _Scripts.UI.SelectHeroPopup
{
    public class SelectHeroPanel : GenericItemPanel<IPlayerHero, HeroDetailsPanel>
    {
        public event EventHandler<IPlayerHero> OnSellectlClick;
    
        public override void SetupPrefab(IPlayerHero instance, HeroDetailsPanel prefab)
        {
            prefab.SetHero(instance);
            // A handler is added each time a prefab is set up, and the hero from the item's click
            // is forwarded unchanged.
            prefab.OnClick += HeroClick;
        }

        private void HeroClick(object sender, IPlayerHero spell)
        {
            OnSellectlClick?.Invoke(sender, spell);
        }
    }
}
