/*
 * Shows the name, level-dependent description, icon and cost of one spell, and enables its add
 * button only when the spell is unlocked.
 */
using _Scripts.Cards.Spells;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace _Scripts.UI.SpellLibraryPopup
{
    public class SpellInfoDetail : MonoBehaviour
    {
        public TextMeshProUGUI SpellName;
        public TextMeshProUGUI SpellDescription;
        public TextMeshProUGUI SpellCost;
        public Image           SpellIcon;
        public Button          AdddButton;
        
        public DynamicHeroSpell Spell;

        public void SetSpell(DynamicHeroSpell spell, bool isUnlocked, float cost)
        {
            Spell = spell;
            SpellName.text = Spell.Spell.name;
            // The description is built for the level stored in the spell's own stats.
            SpellDescription.text = Spell.Spell.GetDescription(Spell.Stats.Level);
            SpellIcon.sprite = Spell.Spell.Icon;
            AdddButton.interactable = isUnlocked;
            // The cost label is hidden for locked spells, though its text is still written.
            SpellCost.gameObject.SetActive(isUnlocked);
            SpellCost.text = cost.ToString();
        }
    }
}
