/*
 * Combat unit for a card-based stack that reads its type, skin, icon, fraction and name from the
 * stack's template. The levelled SetUnit fills level-dependent stats, attack and defense from the
 * template and sets the displayed level. InitFromTemplate reads UnitStats for health, so the
 * levelled SetUnit has to come first; the generator calls it before Initialize.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using _Scripts.Fractions;
using _Scripts.Units;
using External_Assets.TBS_Framework.Scripts.Core;
using _Scripts.Units.UnitAttackTypes;

namespace _Scripts.Cards
{
    public class HeroesCardUnit : HeroesUnitBase<UnitTemplateCard>
    {
        public TextMeshProUGUI LevelText;
        public override UnitType UnitType => UnitStack.UnitTemplate.UnitType;
        public override IUnitTemplate Template => UnitStack.UnitTemplate;
        public override UnitSkin Skin => UnitStack.UnitTemplate.Skin;
        public override Sprite Icon => UnitStack.UnitTemplate.Card.Icon;
        public override Fraction Fraction => UnitStack.UnitTemplate.UnitFraction;
        
        public override UnitAttackType Attack { get; protected set; }
        public override UnitMovementType Movement => unitTemplate.Movement;
        public override _Scripts.Units.UnitDefenseTypes.UnitDefenseType Defense { get; protected set; }
        public override string Name => UnitStack.UnitTemplate.Name;
        public override int UnitLevel { get; protected set; }


        protected override void InitFromTemplate(ICombatStateMachine grid)
        {
            // Health starts at the full value from the levelled stats and is truncated to an int.
            CurrentHealth = (int)UnitStats.Health;
            
            UnitImage.sprite = unitTemplate.Skin.UnitSprite;
            UnitTypeImage.sprite = unitTemplate.UnitType.Icon;
        }
        
        public void SetUnit(IUnitStack<UnitTemplateCard> unitStack, int unitLevel)
        {
            SetUnit(unitStack);
            // The unit keeps the result of Clone on the stats for this level rather than the
            // object the card returns.
            UnitStats = unitStack.UnitTemplate.Card.GetCardStats(unitLevel).Clone();
            Attack = unitStack.UnitTemplate.GetAttack(unitLevel);
            Defense = unitStack.UnitTemplate.GetDeffense(unitLevel);
            // The shown level is the rarity value minus one, plus the unit level: rarity 2 at
            // level 3 shows 4.
            LevelText.text = (unitStack.UnitTemplate.Card.Rarity.Value - 1 + unitLevel).ToString();
            UnitLevel = unitLevel;
        }

        /// <summary>
        /// Only stores the stack; stats, attack, defense and level keep whatever values they had
        /// before.
        /// </summary>
        public override void SetUnit(IUnitStack<UnitTemplateCard> unitStack)
        {
            UnitStack = unitStack;
        }
    }
}
