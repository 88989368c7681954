// Host API: a finger's tap, drag and typing delivered to named objects, as Unity's touch input module and its
// mouse-message sender would deliver them (there is no drawing, so the host names the object instead of a point).
using System.Collections.Generic;
using TMPro;
using UnityEngine.EventSystems;

namespace UnityEngine.Host
{
    public static class Pointer
    {
        // A tap on target: pointer enter, down (first handler up the chain; a Selectable there becomes selected),
        // OnMouseDown, up, OnMouseUp, OnMouseUpAsButton, click (to the pressed object if it is also the click
        // handler), exit. False when target is missing or inactive.
        public static bool Click(GameObject target)
        {
            if (target == null || !target.activeInHierarchy)
            {
                return false;
            }
            PointerEventData data = Press(target);
            ExecuteEvents.Execute(data.pointerPress, data, ExecuteEvents.pointerUpHandler);
            SendMouse(target, "OnMouseUp");
            SendMouse(target, "OnMouseUpAsButton");
            GameObject clickHandler = ExecuteEvents.GetEventHandler<IPointerClickHandler>(target);
            if (data.pointerPress != null && data.pointerPress == clickHandler && data.eligibleForClick)
            {
                ExecuteEvents.Execute(data.pointerPress, data, ExecuteEvents.pointerClickHandler);
            }
            Finish(data);
            return true;
        }

        // A drag from source to destination: press on source, begin drag and drag (to source's drag handler up
        // the chain) with the pointer now over destination, up (no click), drop on destination's drop handler up
        // the chain, end drag, exit. False when source is missing or inactive.
        public static bool Drag(GameObject source, GameObject destination)
        {
            if (source == null || !source.activeInHierarchy)
            {
                return false;
            }
            PointerEventData data = Press(source);
            data.eligibleForClick = false;
            data.dragging = true;
            Vector2 end = destination != null ? ScreenPosition(destination) : data.pressPosition;
            data.delta = end - data.pressPosition;
            data.position = end;
            ExecuteEvents.Execute(data.pointerDrag, data, ExecuteEvents.beginDragHandler);
            Exit(data);
            if (destination != null && destination.activeInHierarchy)
            {
                data.pointerCurrentRaycast = Hit(destination);
                Enter(data, destination);
            }
            else
            {
                data.pointerCurrentRaycast = new RaycastResult();
            }
            ExecuteEvents.Execute(data.pointerDrag, data, ExecuteEvents.dragHandler);
            ExecuteEvents.Execute(data.pointerPress, data, ExecuteEvents.pointerUpHandler);
            SendMouse(source, "OnMouseUp");
            if (data.pointerCurrentRaycast.gameObject != null)
            {
                ExecuteEvents.ExecuteHierarchy(data.pointerCurrentRaycast.gameObject, data, ExecuteEvents.dropHandler);
            }
            ExecuteEvents.Execute(data.pointerDrag, data, ExecuteEvents.endDragHandler);
            Finish(data);
            return true;
        }

        // Taps target, then enters text as typed and ends the edit: a TMP_InputField takes the text (onValueChanged)
        // and raises onEndEdit and onSubmit; a TMP_Dropdown chooses the option with that text (or that index).
        // False when target has neither, or it is inactive, disabled or not interactable, or no option matches.
        public static bool Type(GameObject target, string text)
        {
            if (target == null || !target.activeInHierarchy)
            {
                return false;
            }
            TMP_InputField input = target.GetComponent<TMP_InputField>();
            TMP_Dropdown dropdown = target.GetComponent<TMP_Dropdown>();
            if (input != null && input.IsActive() && input.IsInteractable())
            {
                Click(target);
                input.text = text;
                input.FinishEdit();
                return true;
            }
            if (dropdown != null && dropdown.IsActive() && dropdown.IsInteractable())
            {
                int index = dropdown.options.FindIndex(o => o.text == text);
                if (index < 0 && (!int.TryParse(text, out index) || index < 0 || index >= dropdown.options.Count))
                {
                    return false;
                }
                Click(target);
                dropdown.value = index;
                return true;
            }
            return false;
        }

        // Whether a tap on the object reaches something: a pointer click / down handler (Button, Toggle, input
        // fields...), a drag handler, or an OnMouseDown / OnMouseUp / OnMouseUpAsButton method. For the host's listing.
        public static bool TakesClick(GameObject go)
        {
            if (go == null || !go.activeInHierarchy)
            {
                return false;
            }
            if (ExecuteEvents.CanHandleEvent<IPointerClickHandler>(go) || ExecuteEvents.CanHandleEvent<IPointerDownHandler>(go)
                || ExecuteEvents.CanHandleEvent<IBeginDragHandler>(go))
            {
                return true;
            }
            foreach (MonoBehaviour behaviour in go.GetComponents<MonoBehaviour>())
            {
                if (Messages.Has(behaviour, "OnMouseDown") || Messages.Has(behaviour, "OnMouseUp")
                    || Messages.Has(behaviour, "OnMouseUpAsButton"))
                {
                    return true;
                }
            }
            return false;
        }

        // A UI object's position is in screen pixels (overlay canvas); a world object's goes through Camera.main.
        private static Vector2 ScreenPosition(GameObject go)
        {
            Vector3 p = go.transform.position;
            if (go.GetComponentInParent<Canvas>() == null && Camera.main != null)
            {
                p = Camera.main.WorldToScreenPoint(p);
            }
            return new Vector2(p.x, p.y);
        }

        private static RaycastResult Hit(GameObject go)
        {
            RaycastResult hit = new RaycastResult();
            hit.gameObject = go;
            hit.screenPosition = ScreenPosition(go);
            hit.worldPosition = go.transform.position;
            return hit;
        }

        private static PointerEventData Press(GameObject target)
        {
            EventSystem system = EventSystem.current;
            PointerEventData data = new PointerEventData(system);
            data.pointerId = 0;
            data.button = PointerEventData.InputButton.Left;
            data.position = ScreenPosition(target);
            data.pressPosition = data.position;
            data.delta = Vector2.zero;
            data.pointerCurrentRaycast = Hit(target);
            data.pointerPressRaycast = data.pointerCurrentRaycast;
            Enter(data, target);

            data.eligibleForClick = true;
            data.clickTime = Time.unscaledTime;
            data.clickCount = 1;
            if (system != null && ExecuteEvents.GetEventHandler<ISelectHandler>(target) != system.currentSelectedGameObject)
            {
                system.SetSelectedGameObject(null, data);
            }
            GameObject pressed = ExecuteEvents.ExecuteHierarchy(target, data, ExecuteEvents.pointerDownHandler);
            if (pressed == null)
            {
                pressed = ExecuteEvents.GetEventHandler<IPointerClickHandler>(target);
            }
            data.pointerPress = pressed;
            data.rawPointerPress = target;
            data.pointerDrag = ExecuteEvents.GetEventHandler<IDragHandler>(target);
            SendMouse(target, "OnMouseDown");
            return data;
        }

        // Pointer enter goes to the object and each of its parents.
        private static void Enter(PointerEventData data, GameObject target)
        {
            data.pointerEnter = target;
            foreach (GameObject go in Chain(target))
            {
                ExecuteEvents.Execute(go, data, ExecuteEvents.pointerEnterHandler);
            }
        }

        private static void Exit(PointerEventData data)
        {
            if (data.pointerEnter != null)
            {
                foreach (GameObject go in Chain(data.pointerEnter))
                {
                    ExecuteEvents.Execute(go, data, ExecuteEvents.pointerExitHandler);
                }
            }
            data.pointerEnter = null;
        }

        // The finger lifts: the press ends and the pointer leaves.
        private static void Finish(PointerEventData data)
        {
            data.eligibleForClick = false;
            data.pointerPress = null;
            data.rawPointerPress = null;
            data.pointerDrag = null;
            data.dragging = false;
            Exit(data);
        }

        private static List<GameObject> Chain(GameObject target)
        {
            List<GameObject> chain = new List<GameObject>();
            for (Transform t = target.transform; t != null; t = t.parent)
            {
                chain.Add(t.gameObject);
            }
            return chain;
        }

        // Unity's OnMouse* messages, sent to every MonoBehaviour of the object (as SendMessage, no receiver needed).
        private static void SendMouse(GameObject target, string message)
        {
            if (target == null || !target.activeInHierarchy)
            {
                return;
            }
            foreach (MonoBehaviour behaviour in target.GetComponents<MonoBehaviour>())
            {
                Messages.Send(behaviour, message);
            }
        }
    }
}
