/*
 * Base behaviour for a card that is tapped to select it. Selecting raises OnSelected, enlarges the
 * card and its shadow, and shows the info button plus the use or drop button; deselecting reverses
 * this. The selected flag makes both transitions one-way, so repeat calls do nothing.
 */
using DG.Tweening;
using Nordedor.Framework.Core.Extensions;
using UnityEngine;
using UnityEngine.UI;

namespace _Scripts.UI.FightDetailPopup
{
    public class SelectableCardPrefab : MonoBehaviour
    {
        /// <summary>
        /// Position in the owning list, used to restore sibling order when the card leaves a slot.
        /// </summary>
        public int Index;
        
        /// <summary>
        /// -1 while the card is in the list; otherwise the sibling index of the slot holding it.
        /// </summary>
        public int SlotIndex = -1;

        public Button UseButton;
        public Button InfoButton;
        public TMPro.TextMeshProUGUI InfoButtonLabel;
        public Button DropButton;

        public bool Clickable = true;
        public bool selected;
        public bool Usable;

        public Transform Shadow;

        public event System.EventHandler<SelectableCardPrefab> OnSelected;

        public virtual void Select()
        {
            if (!selected)
            {
                // Raised before the card changes, so listeners see it still unselected.
                OnSelected?.Invoke(this, this);

                this.transform.DOScale(new Vector3(1.15f, 1.15f, 1.15f), 0.3f);
                Shadow.DOScale(new Vector3(1.4f, 1.4f, 1.4f), 0.3f);
              
                InfoButton.gameObject.Activate();
                if (Usable)
                {
                    // For usable cards, the Use button shows only while unslotted and the Drop
                    // button only while slotted.
                    UseButton.gameObject.SetActive(SlotIndex == -1);
                    if (DropButton != null)
                        DropButton.gameObject.SetActive(SlotIndex != -1);
                }
                
                selected = true;
            }
        }

        public virtual void Deselect()
        {
            if (selected)
            {
                this.transform.DOScale(Vector3.one, 0.3f);
                Shadow.DOScale(Vector3.one, 0.3f);
                
                selected = false;

                UseButton.gameObject.Deactivate();
                InfoButton.gameObject.Deactivate();
                if (DropButton != null)
                {
                    DropButton.gameObject.Deactivate();
                }
            }
        }

        public virtual void Click()
        {
            if (!Clickable)
                return;

            if (selected)
            {
                Deselect();
                return;
            }

            Select();
        }

        public virtual void UseClick()
        {
        }

        public virtual void InfoClick()
        {
            Deselect();
        }
    }
}
