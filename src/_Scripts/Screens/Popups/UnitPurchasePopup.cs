/*
 * A popup for buying units with gold. It shows the hero's army, lists the chosen fraction's units
 * sorted by price and keeps a running total. On recruit it adds the bought stacks to the army and
 * reports the gold spent. Changing the fraction dropdown rebuilds the purchase rows, Init selects
 * the hero's own fraction, and each count change recomputes the total and trims the changed row's
 * count when gold runs short.
 */
#region

using System;
using System.Collections.Generic;
using System.Linq;
using _Scripts.Events;
using _Scripts.Fractions;
using _Scripts.Game.Units;
using _Scripts.Players;
using _Scripts.UI.Common;
using _Scripts.UI.UnitPurchasePopup;
using _Scripts.Units;
using _Scripts.Utils;
using antilunchbox;
using DG.Tweening;
using TMPro;
using Nordedor.Framework.Currencies.ScriptableObjects;
using Nordedor.Framework.ScreenManager;
using Nordedor.Framework.ScreenManager.Base;
using UnityEngine;
using Zenject;
using GenericPopup = Nordedor.Framework.ScreenManager.GenericPopup;
using _Scripts.Game;

#endregion

namespace _Scripts.Screens.Popups
{
    [View("UnitPurchasePopup")]
    public class UnitPurchasePopup : BasePopupScreen
    {
        public RecruitmentPanel Recruitment;
        public HeroArmyPanel ArmyPanel;
        public UnitCosts UnitPrices;
        public TextMeshProUGUI TotalCost;
        public TMP_Dropdown FractionDropdown;
        public InGameCurrency Gold;
        public ChangeGameCurrencyEvent ChangeCurrencyEvent;
        [Inject] private IPlayerAccount player;
        [Inject] private IUnitDatabse unitDatabase;

        /// <summary>
        /// Purchase rows for the current fraction; they are replaced on each fraction change and
        /// read by the total, the trimming and recruiting.
        /// </summary>
        private List<UnitPurchase> Purchases;

        /// <summary>
        /// Listeners are attached once here; the dropdown lists every Fraction by asset name, and
        /// OnFractionChange later uses that name to look the fraction up again.
        /// </summary>
        protected override void Start()
        {
            base.Start();
            Recruitment.OnPlusMinusClick += OnUnitCountModified;
            ArmyPanel.OnRemoveClick += OnRemoveClick;
            FractionDropdown.AddOptions(Singleton<HeroesScriptableObjectsLoader>.Instance.GetAll<Fraction>()
                .Select(x => new TMP_Dropdown.OptionData(x.name)).ToList());
            FractionDropdown.onValueChanged.AddListener(OnFractionChange);
        }

        public override void Init(ScreenInitParams initParams)
        {
            base.Init(initParams);
            SetArmy();
            TotalCost.text = "0";
            EnsureAfterStartRun(() =>
            {
                // First throws when no option's text equals the name of the hero's fraction.
                var index = FractionDropdown.options.IndexOf(FractionDropdown.options.First(x =>
                    x.text == player.PlayerHero.Hero.Fraction.name));
                // Setting a different value fires OnFractionChange, which loads the purchases, so
                // the method returns to avoid loading twice; when the value already matches, no
                // change event fires and purchases are loaded here.
                if (FractionDropdown.value != index)
                {
                    FractionDropdown.value = index;
                    return;
                }

                SetPurchases(player.PlayerHero.Hero.Fraction);
            });
        }

        private void SetArmy()
        {
            ArmyPanel.Init(player.PlayerHero.GetArmy<UnitStack, UnitTemplate>().Army,
                player.PlayerHero.ArmySize, 6);
        }

        /// <summary>
        /// Rows are sorted cheapest first and the recruitment panel is rebuilt from them; the count
        /// handler then updates the total and passes the gold left over to the panel.
        /// </summary>
        private void SetPurchases(Fraction fraction)
        {
            var units = unitDatabase.GetUnits(fraction);
            Purchases = units.Select(x => new UnitPurchase
            {
                Unit = x,
                CostPerUnit = UnitPrices.Get(x)
            }).OrderBy(s => s.CostPerUnit).ToList();
            Recruitment.Create(Purchases);
            OnUnitCountModified(null);
        }

        private void OnUnitCountModified(UnitPurchase purchaser)
        {
            var cost = GetTotalCost();

            // Example: total 150, gold 100, price 20 gives missing 50 and count 2.5; the remainder
            // 10 is not zero, so 3 units are removed, turning a count of 5 into 2 and the total
            // into 90.
            if (cost > Gold.Value)
            {
                var missing = cost - Gold.Value;
                var count = missing / purchaser.CostPerUnit;
                var countInt = missing % purchaser.CostPerUnit == 0 ? (int) count : (int) count + 1;
                purchaser.PurchaseCount = Mathf.Clamp(purchaser.PurchaseCount, 0,
                    purchaser.PurchaseCount - countInt);

                cost = GetTotalCost();
            }

            TotalCost.text = cost.ToString();
            Recruitment.Refresh(Gold.Value - cost);
        }

        /// <summary>
        /// Sum of count times price over every row; for example, 3 units at 20 and 1 at 50 give
        /// 110.
        /// </summary>
        public float GetTotalCost()
        {
            return Purchases.Sum(x => x.PurchaseCount * x.CostPerUnit);
        }

        /// <summary>
        /// The army changes only inside the confirm action, and the army panel is recreated from
        /// the updated army afterwards.
        /// </summary>
        private void OnRemoveClick(object sender, UnitStack unitToRemove)
        {
            _screenManager.ShowScreen<GenericHeroesPopup>()
                .WithParams(GenericPopup.GenericPopupType.Confirm, "Remove?")
                .SetDescription($"Are you sure you want to remove {unitToRemove.UnitTemplate.name} ?")
                .SetIcon(unitToRemove.UnitTemplate.Skin.UnitSprite)
                .SetConfirmAction(() =>
                {
                    player.PlayerHero.GetArmy<UnitStack, UnitTemplate>().Remove(unitToRemove.UnitTemplate);
                    ArmyPanel.Create(player.PlayerHero.GetArmy<UnitStack, UnitTemplate>().Army);
                });
        }

        private void OnFractionChange(int index)
        {
            var selectedOption = FractionDropdown.options[index];
            var selectedValue =
                Singleton<HeroesScriptableObjectsLoader>.Instance.Get<Fraction>(selectedOption.text);
            SetPurchases(selectedValue);
        }

        /// <summary>
        /// Reloads the current fraction, building fresh purchase rows in place of the edited ones.
        /// </summary>
        public void ClearClick()
        {
            OnFractionChange(FractionDropdown.value);
        }

        public void RecruitClick()
        {
            var purchaseCosts = 0;
            var allExistingUnits = new List<UnitTemplate>(player.PlayerHero.GetArmy<UnitStack, UnitTemplate>().Army
                .Select(x => x.UnitTemplate));
            allExistingUnits.AddRange(Purchases.Where(x => x.PurchaseCount > 0).Select(x => x.Unit));
            // Existing army templates and newly bought ones are de-duplicated, so buying more of a
            // unit already in the army needs no new slot; for example, ArmySize 6 with 5 stacks
            // allows one new kind.
            if (allExistingUnits.Distinct().ToList().Count > player.PlayerHero.ArmySize)
            {
                _screenManager.ShowScreen<GenericHeroesPopup>().WithParams(GenericPopup.GenericPopupType.Ok,
                    "No free slots").SetDescription(
                    $"Sorry but your hero can only have {player.PlayerHero.ArmySize} Units");
                return;
            }

            // Each bought row becomes a stack in the army, its cost joins the running sum, and its
            // count returns to zero so the next total starts empty.
            foreach (var purchase in Purchases.Where(x => x.PurchaseCount > 0))
            {
                var unit = new UnitStack
                {
                    UnitTemplate = purchase.Unit,
                    Count = purchase.PurchaseCount
                };
                player.PlayerHero.GetArmy<UnitStack, UnitTemplate>().AddStack(unit);
                var cost = purchase.CostPerUnit * purchase.PurchaseCount;
                purchaseCosts += (int) cost;
                purchase.PurchaseCount = 0;
            }

            // The whole amount spent is sent once, as a negative gold change through the currency
            // event.
            ChangeCurrencyEvent.Invoke(new InGameReward
            {
                Type = Gold._Type,
                Value = -purchaseCosts
            });
            // Rebuilds the army panel, then recomputes the total, which is now zero because every
            // count was reset.
            SetArmy();
            OnUnitCountModified(null);
        }
    }
}
