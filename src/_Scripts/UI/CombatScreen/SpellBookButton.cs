/*
 * Spellbook button that shows current and maximum mana as text and a fill bar, and switches its
 * highlight and lock overlay with its interactable state.
 */
using System;
using DG.Tweening;
using Nordedor.Framework.Components.DORDELIX;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace _Scripts.UI.CombatScreen
{
    public class SpellBookButton : MonoBehaviour
    {
        public Button Button;
        public Transform Highlight;
        public TextMeshProUGUI ManaText;
        public Image MannaFill;
        public DynamicMaterial ManaDM;
        public Transform LockOverlay;

        public bool Interactable
        {
            get { return Button.interactable; }
            set
            {
                Button.interactable = value;
                // The setter shows the highlight and hides the lock overlay when interactable, and
                // the reverse when not.
                Highlight.gameObject.SetActive(value);
                LockOverlay.gameObject.SetActive(!value);
            }
        }

        public event EventHandler<SpellBookButton> OnSpellBooClick;

        public void SpellBookClick()
        {
            OnSpellBooClick?.Invoke(this, this);
        }

        public void Refresh(int mana, int maxMana, bool animate = false)
        {
            ManaText.text = $"{mana}/{maxMana}";
            if (animate)
            {
                // Fill is the mana ratio, e.g. 3 of 8 gives 0.375, tweened over half a second.
                MannaFill.DOFillAmount((float) mana / maxMana, .5f);
                // From() plays the brightness from 1 back to its current value, giving a short
                // flash.
                DOTween.To(()=> ManaDM._Brightness, (x) => ManaDM.SetBrightness(x,  true), 1, .3f).From();
            }
            else
            {
                MannaFill.fillAmount = ((float) mana / maxMana);
            }
        }
    }
}
