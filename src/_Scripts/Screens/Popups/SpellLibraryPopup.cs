/*
 * Lists every hero spell grouped by spell level and lets the player inspect a spell, add it to the
 * hero's spellbook for gold up to SpellCount slots, or remove one. Init rebuilds the library each
 * time the screen initializes. SpellInfo holds the spell being inspected, and AddSpell adds that
 * spell. The gold is deducted by raising ChangeCurrencyEvent, and the hero panel is rebuilt after
 * every change.
 */
using System.Linq;
using _Scripts.Events;
using _Scripts.Events.Signals;
using _Scripts.Players;
using _Scripts.Spells;
using _Scripts.UI.Common;
using _Scripts.UI.SpellLibraryPopup;
using _Scripts.Utils;
using UnityEngine;
using Zenject;
using Nordedor.Framework.Core.Extensions;
using Nordedor.Framework.Currencies.ScriptableObjects;
using Nordedor.Framework.ScreenManager;
using Nordedor.Framework.ScreenManager.Base;
using Nordedor.Framework.UnityComponents.Extensions;
using _Scripts.Cards.Spells;
using UnityEngine.Animations;
using GenericPopup = Nordedor.Framework.ScreenManager.GenericPopup;
using _Scripts.Game;
using Nordedor.Framework.MetaCards;

namespace _Scripts.Screens.Popups
{

    [View("SpellLibraryPopup")]
    public class SpellLibraryPopup : BasePopupScreen
    {
        public SpellLibraryPanel SpellLibrary;
        public HeroSpellsPanel HeroSpellsPanel;
        public SpellInfoDetail SpellInfo;
        public SpellCosts SpellCosts;
        public InGameCurrency Gold;
        public ChangeGameCurrencyEvent ChangeCurrencyEvent;

        [Inject] private IPlayerAccount playerAcctoun;
        /// <summary>
        /// Subscribed once in Start; Init can run again without adding more handlers.
        /// </summary>
        void Start()
        {
            SpellLibrary.OnSpellClick += SpellClicked;
            HeroSpellsPanel.OnSpellClick += HeroSpellClicked;
            HeroSpellsPanel.OnRemoveClick += HeroRemoveSpellClicked;
            
        }

        public override void Init(ScreenInitParams initParams)
        {
            base.Init(initParams);
            // Spells are grouped by SpellLevel. For example, spells of levels 1, 1 and 2 give two
            // groups of two and one.
            var spells = HeroesScriptableObjectsLoader.Instance.GetAll<Spells.HeroSpell>().GroupBy(x => x.SpellLevel);
            // Each library spell is wrapped with level-1 stats under its card Id for display.
            SpellLibrary.Create(spells.Select(g => new LibrarySpells {Level = g.Key, Spells = g.Select(s => new DynamicHeroSpell {Spell = s, Stats = new GameCardDynamicStats {Id = s.Card.Id, Level = 1}}).ToList()}).ToList());

            SetupPlayerSpells();

            // Passes the hero's Magic stat to the library panel.
            SpellLibrary.SetMagicStat(playerAcctoun.PlayerHero.Hero.Stats.Magic);
        }

        private void SetupPlayerSpells()
        {
            // Rebuilt from the current collection after every add or remove.
            HeroSpellsPanel.Init(playerAcctoun.PlayerHero.Spells.Collection, playerAcctoun.PlayerHero.SpellCount, 8);
        }

        private void SpellClicked(object sender, DynamicHeroSpell spell)
        {
            float cost = SpellCosts.Get(spell.Spell);
            // The buy flag is true only when the spell level is at most the hero's Magic and gold
            // covers the cost. Example: Magic 2 and a level-3 spell give false whatever the gold.
            SpellInfo.SetSpell(spell, spell.Spell.SpellLevel <= playerAcctoun.PlayerHero.Hero.Stats.Magic && Gold.Value >= cost, cost);
            SpellInfo.transform.DOAnimateShow(0.5f);
        }
        private void HeroSpellClicked(object sender, DynamicHeroSpell spell)
        {
            // Spells the hero already has are shown with no buy option and a cost of 0.
            SpellInfo.SetSpell(spell, false, 0);
            SpellInfo.transform.DOAnimateShow(0.5f);
        }

        private void HeroRemoveSpellClicked(object sender, DynamicHeroSpell spell)
        {
            // Removing a spell only rebuilds the panel; no gold changes hands here.
            playerAcctoun.PlayerHero.Spells.Remove(spell);
            SetupPlayerSpells();
        }

        public void AddSpell()
        {
            SpellInfo.transform.DOAnimateHide(0.5f);
            // Example: with SpellCount 4 and 4 spells already learned, the popup is shown and
            // nothing is added.
            if (playerAcctoun.PlayerHero.Spells.Collection.Count >= playerAcctoun.PlayerHero.SpellCount)
            {
                _screenManager.ShowScreen<GenericHeroesPopup>().WithParams(GenericPopup.GenericPopupType.Ok, "No free slots")
                    .SetDescription($"Sorry but your hero can only have {playerAcctoun.PlayerHero.SpellCount} Spells as per hero level.");
            }
            else
            {
                playerAcctoun.PlayerHero.Spells.Add(SpellInfo.Spell);

                // Gold is spent by raising the event with a negative value. The float cost is
                // truncated, so 12.7 becomes -12.
                ChangeCurrencyEvent.Invoke(new InGameReward()
                {
                    Type = Gold._Type,
                    Value = -(int)SpellCosts.Get(SpellInfo.Spell.Spell)
                });
                SetupPlayerSpells();
            }

        }

        public void CloseInfo()
        {
            // Closes faster (0.2s) than the 0.5s used when showing or adding.
            SpellInfo.transform.DOAnimateHide(0.2f);
        }

       
    }
}
