/*
 * Handles dragging a unit from a UnitSlot onto the PlayerUnitsSetupPanel. Starting a drag creates
 * a sprite image under this object that follows the pointer. A drop on the panel adds a one-unit
 * stack of that template, and either way of ending the drag destroys the image.
 */
using Nordedor.Framework.Components;
using _Scripts.Heroes;
using _Scripts.Units;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Zenject;

namespace _Scripts.UI.SetupScreen
{
    public class UnitSetupDragHandler : DragHandler<UnitSlot, PlayerUnitsSetupPanel>
    {
        private Image _unitTodrag;

        protected override void OnDragStarted(UnitSlot source, PointerEventData eventData)
        {
            _unitTodrag = new GameObject("Unit").AddComponent<Image>();
            _unitTodrag.transform.SetParent(transform);
            _unitTodrag.transform.localScale = Vector3.one;
            // The image must not catch raycasts, or it would sit under the pointer and hide the
            // drop target.
            _unitTodrag.raycastTarget = false;
            _unitTodrag.preserveAspect = true;
            _unitTodrag.sprite = source.Unit.UnitSkin.UnitSprite;
        }

        protected override void OnDragging(UnitSlot source, PointerEventData eventData)
        {
            if (_unitTodrag != null)
            {
                // The pointer's screen position is converted through Camera.main, and z is
                // flattened to 0.
                var position = Camera.main.ScreenToWorldPoint(eventData.pointerCurrentRaycast.screenPosition);
                _unitTodrag.transform.position = new Vector3(position.x, position.y, 0);
            }
        }


        protected override void OnSucesfullDragFinished(UnitSlot source, PlayerUnitsSetupPanel dest,
            PointerEventData eventData)
        {
            // The template is cast to UnitTemplate, so any other IUnitTemplate fails here.
            dest.AddUnit(new UnitStack(){UnitTemplate = (UnitTemplate)source.Unit, Count = 1});
            Destroy(_unitTodrag.gameObject);
        }

        protected override void OnUnSucesfullDragFinished(UnitSlot source, PointerEventData eventData)
        {
            Destroy(_unitTodrag.gameObject);
        }
    }
}
