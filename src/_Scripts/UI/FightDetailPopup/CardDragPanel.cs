/*
 * Drives drag-and-drop of cards into a row of slots. A card that is already slotted, or currently
 * selected, can be picked up and then follows the pointer. On release it is placed in a slot,
 * swapped with the card already there, or sent back to its list. The dragging flag ties the three
 * phases together, so the move and drop handlers do nothing for a drag that never started. The
 * list's scroller is frozen for the whole drag, and slot bookkeeping is handed to SlotsPanel.
 */
using DG.Tweening;
using System;
using Nordedor.Framework.Components;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace _Scripts.UI.FightDetailPopup
{
    public class CardDragPanel<C, S, P> : DragHandler<C, S> where C: SelectableCardPrefab, IRaycaster where S: CardSlot<C> where P: SlotsPanel<S, C>
    {
        public Transform dragedParent;
        public ScrollRect BlockingScroller;
        public P SlotsPanel;
        bool dragging;

        protected override void OnDragStarted(C source, PointerEventData eventData)
        {
            // Only a slotted or selected card starts a drag. Any other card leaves dragging false
            // and the scroller enabled.
            if (source.SlotIndex != -1 || source.selected)
            {
                source.transform.SetParent(base.transform);
                // The screen position is turned into world space with the main camera, then into
                // this panel's local space, because the card is now a child of this panel.
                source.transform.localPosition = base.transform.InverseTransformPoint(Camera.main.ScreenToWorldPoint(eventData.position));
                // Raycasting on the card is switched off while it is carried.
                source.Raycast(false);
                source.Deselect();
                dragging = true;
                BlockingScroller.enabled = false;
                BlockingScroller.content.DOAnchorPos(Vector2.zero, 0.3f);
            }
        }

        protected override void OnDragging(C source, PointerEventData eventData)
        {
            if (dragging)
            {
                source.transform.localPosition = base.transform.InverseTransformPoint(Camera.main.ScreenToWorldPoint(eventData.position));
                
            }
        }

        protected override void OnSucesfullDragFinished(C source, S dest, PointerEventData eventData)
        {
           if (dragging)
            {
                // A locked slot is handled exactly like a drop outside any slot.
                if (dest.Locked)
                {
                    OnUnSucesfullDragFinished(source, eventData);
                    return;
                }

                if (dest.Filled)
                {
                    // When the card came from another slot, the card already here moves into the
                    // source's old slot, so the two swap.
                    if (source.SlotIndex != -1)
                    {
                        SlotsPanel.FillSlot(SlotsPanel.GetSlot(source.SlotIndex), dest.FilledCard());
                    }
                    else
                    {
                        // When the card came from the list, the card already here returns to the
                        // list at its Index position and this slot is cleared.
                        dest.FilledCard().transform.SetParent(dragedParent);
                        dest.FilledCard().transform.SetSiblingIndex(dest.FilledCard().Index);
                        SlotsPanel.EmptyFilledSlot(dest);
                    }
                }
                else if (source.SlotIndex != -1)
                {
                    // Moving from one slot to an empty one frees the old slot first.
                    SlotsPanel.EmptyFilledSlot(source.SlotIndex);
                }

                SlotsPanel.FillSlot(dest, source);
                dragging = false;
                BlockingScroller.enabled = true;
            }
        }

        protected override void OnUnSucesfullDragFinished(C source, PointerEventData eventData)
        {
            if (dragging)
            {
                source.transform.SetParent(dragedParent);
                source.transform.localPosition = Vector3.zero;
                source.transform.SetSiblingIndex(source.Index);
                source.Raycast(true);
                dragging = false;
                BlockingScroller.enabled = true;
                // A slotted card dropped outside a slot is taken out of its slot, not put back
                // into it.
                if (source.SlotIndex != -1)
                {
                    SlotsPanel.EmptyFilledSlot(source.SlotIndex);
                }
            }
        }
    }
}
