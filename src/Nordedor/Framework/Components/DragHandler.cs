/*
 * Turns Unity EventSystem drag events into typed callbacks for subclasses. A drag starts only when
 * the event's selected object carries a TSource component. That component is held in private state
 * until the drag ends, and intermediate drag events are forwarded only while that state is set. On
 * drag end, the handler looks for a TDestination on the object under the pointer or its parents,
 * reports a successful or failed drop, then clears the state. The BaseEventData overloads cast to
 * PointerEventData and delegate to the matching methods.
 */
using Nordedor.Framework.Core.Logging;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Nordedor.Framework.Components
{
    /// <summary>
    ///     Source is the source of the dragging logic
    ///     Destination is where the Source ends up when dragged to
    /// </summary>
    public abstract class DragHandler<TSource, TDestination> : MonoBehaviour, IDragHandler, IEndDragHandler, IBeginDragHandler,
        IEventSystemHandler
        where TSource : Component
        where TDestination : Component
    {
        /// <summary>
        /// When true, begin and end drag events log pointer details before any other handling.
        /// </summary>
        public bool Debug;

        /// <summary>
        /// Set only after a TSource is found at drag start; it gates OnDrag and OnEndDrag, so drags
        /// begun on other objects raise no callbacks.
        /// </summary>
        private bool _dragging;
        private TSource _dragingObjectData;

        public void OnDrag(PointerEventData eventData)
        {
            if (_dragging)
                OnDragging(_dragingObjectData, eventData);
        }


        public void OnBeginDrag(PointerEventData eventData)
        {
            if (Debug)
            {
                Log.Debug($"Drag Started button {eventData.button}");
                Log.Debug($"Drag Started Last pressed {eventData.lastPress}");
                Log.Debug($"Drag Started Last selected Object {eventData.selectedObject}");
                Log.Debug($"Drag Started Last pointer enter Object {eventData.pointerEnter}");
                Log.Debug($"Drag Started pointer current Raycast {eventData.pointerCurrentRaycast.gameObject}");
            }

            // The source is read from the selected object, not the pressed one; with nothing
            // selected, no drag starts.
            if (eventData.selectedObject == null)
                return;

            var source = eventData.selectedObject.GetComponent<TSource>();

            if (source != null)
            {
                _dragging = true;
                _dragingObjectData = source;
                OnDragStarted(source, eventData);
            }
        }


        public void OnEndDrag(PointerEventData eventData)
        {
            if (Debug)
            {
                Log.Debug($"Drag Ended button {eventData.button}");
                Log.Debug($"Drag Ended Last pressed {eventData.lastPress}");
                Log.Debug($"Drag Ended Last selected Object {eventData.selectedObject?.name}");
                Log.Debug($"Drag Ended Last pointer enter Object {eventData.pointerEnter?.name}");
                Log.Debug($"Drag Ended pointer current Raycast {eventData.pointerCurrentRaycast.gameObject?.name}");
            }

            if (_dragging)
            {
                TDestination dest = null;
                // A drop over nothing leaves dest null and counts as unsuccessful.
                if (eventData.pointerEnter != null)
                {
                    dest = eventData.pointerEnter.GetComponent<TDestination>();
                    if (dest == null)
                        dest = eventData.pointerEnter.GetComponentInParent<TDestination>();
                }

                if (dest != null)
                    OnSucesfullDragFinished(_dragingObjectData, dest, eventData);
                else
                    OnUnSucesfullDragFinished(_dragingObjectData, eventData);

                // Cleared after the finish callback, so the next drag starts from a clean state.
                _dragging = false;
                _dragingObjectData = null;
            }
        }

        public void OnEndDrag(BaseEventData eventData)
        {
            // The explicit cast throws InvalidCastException if the event is not a
            // PointerEventData.
            OnEndDrag((PointerEventData) eventData);
        }

        public void OnBeginDrag(BaseEventData eventData)
        {
            OnBeginDrag((PointerEventData) eventData);
        }

        public void OnDrag(BaseEventData eventData)
        {
            OnDrag((PointerEventData) eventData);
        }


        /// <summary>
        /// Each hook receives the source captured at drag start; OnDragging runs for every drag
        /// event while a drag is active.
        /// </summary>
        protected abstract void OnDragStarted(TSource source, PointerEventData eventData);
        protected abstract void OnDragging(TSource source, PointerEventData eventData);
        protected abstract void OnSucesfullDragFinished(TSource source, TDestination dest, PointerEventData eventData);
        protected abstract void OnUnSucesfullDragFinished(TSource source, PointerEventData eventData);
    }
}
