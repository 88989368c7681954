/*
 * Shows one detail view at a time for a unit, spell or hero card inside the fight detail popup,
 * and lets a listener page between cards. Each card-setting method turns on the sub-panels that
 * kind of card needs and turns off the rest. It also records the kind in selectedType and hides
 * both arrow buttons, so a caller that wants paging calls SetNavigation afterwards. The arrow
 * buttons raise OnNavigation with the recorded kind and index, and whoever owns the card list
 * decides what to show next. While the panel is enabled, ability clicks open a tooltip.
 */
using System;
using _Scripts.Cards;
using _Scripts.Cards.Spells;
using _Scripts.Events;
using _Scripts.Players;
using _Scripts.Spells;
using _Scripts.Timers;
using _Scripts.Units;
using _Scripts.UI.Cards;
using _Scripts.UI.Common;
using DG.Tweening;
using TMPro;
using Nordedor.Framework.Core.Extensions;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace _Scripts.UI.FightDetailPopup
{
    public class CardDetailPanel : MonoBehaviour
    {
        public CardDetail CardDetails;
        public HeroModificationDetails HeroDetails;
        public SpellCardInfoPanel SpellDetails;
        public HeroArmyUnitInfoPanel UnitDetails;
        [Space]
        public Button ForwardButton;
        public Button BackwardButton;
        
        /// <summary>
        /// Raised by ForwardClick and BackwardsClick with the kind and index stored by the last
        /// card-setting and SetNavigation calls.
        /// </summary>
        public event EventHandler<NavigateParams> OnNavigation;
        
        /// <summary>
        /// Kind of card last shown; it is copied into NavigateParams so the listener knows which
        /// list to page through.
        /// </summary>
        private CardDetailType selectedType;
        /// <summary>
        /// Index last passed to SetNavigation. The card-setting methods don't reset it, so it keeps
        /// the old value until SetNavigation runs again.
        /// </summary>
        private int detailIndex;
        
        /// <summary>
        /// Filled by Zenject injection and used only by AbilityClick.
        /// </summary>
        [Inject]
        private ITooltipService tooltipPanel;

        /// <summary>
        /// The unit view needs both the generic card header and the army-stack panel. healingTimer
        /// is passed straight through and may be null.
        /// </summary>
        public void SetUnitCard(ArmyStackCard card, UnitHealingTimer healingTimer = null)
        {
            CardDetails.gameObject.Activate();
            UnitDetails.gameObject.Activate();
            UnitDetails.SetCard(card, healingTimer);
            CardDetails.SetCard(card.Card);
            HeroDetails.gameObject.Deactivate();
            SpellDetails.gameObject.Deactivate();
            selectedType = CardDetailType.Unit;
            DisableNavigation();
        }

        public void SetUnitCard(UnitTemplateCard unitTemplate, IHeroesCard card)
        {
            CardDetails.gameObject.Activate();
            UnitDetails.gameObject.Activate();
            UnitDetails.SetCard(unitTemplate, card);
            CardDetails.SetCard(card);
            HeroDetails.gameObject.Deactivate();
            SpellDetails.gameObject.Deactivate();
            selectedType = CardDetailType.Unit;
            DisableNavigation();
        }

        public void SetSpellCard(DynamicHeroSpell spell, HeroesSpellCard card, IPlayerHero hero)
        {
            CardDetails.gameObject.Activate();
            SpellDetails.gameObject.Activate();
            CardDetails.SetCard(card);
            // Overwrites the description written by CardDetails.SetCard with one built for the
            // spell's current level, so this line must come after SetCard.
            CardDetails.Description.text = spell.Spell.GetDescription(spell.Stats.Level);
            SpellDetails.SetSpell(card, spell);
            HeroDetails.gameObject.Deactivate();
            UnitDetails.gameObject.Deactivate();
            selectedType = CardDetailType.Spell;
            DisableNavigation();
        }

        public void SetSpellCard(SpellCard spell, HeroSpell spellTemplate)
        {
            CardDetails.gameObject.Activate();
            SpellDetails.gameObject.Activate();
            CardDetails.SetCard(spell);
            // A template spell has no owned level, so its description is built for level 1.
            CardDetails.Description.text = spellTemplate.GetDescription(1);
            SpellDetails.SetSpell(spell, spellTemplate);
            HeroDetails.gameObject.Deactivate();
            UnitDetails.gameObject.Deactivate();
            selectedType = CardDetailType.Spell;
            DisableNavigation();
        }

        /// <summary>
        /// Heroes use only their own panel, and unlike units and spells the generic card header is
        /// hidden.
        /// </summary>
        public void SetHeroCard(IPlayerHero hero)
        {
            CardDetails.gameObject.Deactivate();
            SpellDetails.gameObject.Deactivate();
            UnitDetails.gameObject.Deactivate();
            HeroDetails.gameObject.Activate();
            HeroDetails.SetDetails(hero);
            selectedType = CardDetailType.Hero;
            DisableNavigation();
        }

        /// <summary>
        /// Re-renders through SetUnitCard with no healing timer. Like every card-setting call it
        /// hides the arrow buttons, so SetNavigation must be called again to keep paging.
        /// </summary>
        public void Refresh(ArmyStackCard card)
        {
            SetUnitCard(card, null);
        }

        public void Refresh(DynamicHeroSpell spell, HeroesSpellCard card, IPlayerHero hero)
        {
            SetSpellCard(spell, card, hero);
        }

        /// <summary>
        /// AbilitiesPanel.OnAbilityClick is static, so the handler is added on enable and removed
        /// on disable. Without the removal the event would keep calling a disabled or destroyed
        /// panel.
        /// </summary>
        private void OnEnable()
        {
            AbilitiesPanel.OnAbilityClick += AbilityClick;
        }

        private void OnDisable()
        {
            AbilitiesPanel.OnAbilityClick -= AbilityClick;
        }

        private void DisableNavigation()
        {
            BackwardButton.gameObject.Deactivate();
            ForwardButton.gameObject.Deactivate();
        }

        /// <summary>
        /// Backward shows only for an index above 0, and forward only while a later card exists.
        /// With cardsCount 3: index 0 shows forward only, index 1 shows both and index 2 shows
        /// backward only. A negative index hides both.
        /// </summary>
        public void SetNavigation(int index, int cardsCount)
        {
            detailIndex = index;
            if (index <= 0)
            {
                BackwardButton.gameObject.Deactivate();
            }
            else
            {
               BackwardButton.gameObject.Activate();
            }

            if (index < 0 || index >= cardsCount - 1)
            {
                ForwardButton.gameObject.Deactivate();
            }
            else
            {
                ForwardButton.gameObject.Activate();
            }
        }

        public void ForwardClick()
        {
            OnNavigation?.Invoke(this,
                new NavigateParams()
                {
                    Type = selectedType,
                    DetailIndex = detailIndex,
                    Forward = true
                });
        }

        /// <summary>
        /// Forward keeps its default false, which is how the listener tells this is a backward
        /// step.
        /// </summary>
        public void BackwardsClick()
        {
            OnNavigation?.Invoke(this,
                new NavigateParams()
                {
                    Type = selectedType,
                    DetailIndex = detailIndex,
                }
            );
        }
        
        /// <summary>
        /// Shows the clicked ability's description as a tooltip anchored to that ability's
        /// transform.
        /// </summary>
        private void AbilityClick(object sender, AbilityPrefab e)
        {
            tooltipPanel.Show(e.Ability.Description, e.transform, true);
        }
    }

    /// <summary>
    /// Payload of OnNavigation: the kind of card shown, the index it was shown at and the direction
    /// requested.
    /// </summary>
    public class NavigateParams
    {
        public CardDetailType Type;
        public bool Forward;
        public int DetailIndex;
    }
}
