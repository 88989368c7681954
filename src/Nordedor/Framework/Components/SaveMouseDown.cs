/*
 * Turns Unity's mouse callbacks on this object's 2D collider into DOWN, UP, CLICK and HOLD
 * signals. OnMouseDown records the press time and world position. OnMouseUp dispatches CLICK,
 * followed by the serialized UnityEvent, only for a short press released near where it began.
 * Update dispatches HOLD once per press after HOLD_TIME if the pointer has stayed near. OnEnable
 * and Update reset the shared press flags.
 */
using UnityEngine;
using UnityEngine.Events;


using Nordedor.Framework.Core.Logging;
using Nordedor.Framework.Core.CanvasScaler;

namespace Nordedor.Framework.Components {

	[RequireComponent(typeof(Collider2D))]
    public class SaveMouseDown : MonoBehaviour
    {
        /// <summary>
        /// Seconds of holding after which the hold signal is dispatched.
        /// </summary>
        float HOLD_TIME  = 0.25f;

        /// <summary>
        /// Desiaty of scoundes after whitch there is no posibility to hit button.
        /// </summary>
        const float DRAG_TIME = 0.7f;

        /// <summary>
        /// Variables for seting up distace outside initial game object with wouldbe still accepted as an click.
        /// </summary>
        float DISTANCE = 15f;

        public strange.extensions.signal.impl.Signal CLICK = new strange.extensions.signal.impl.Signal();
        public strange.extensions.signal.impl.Signal DOWN = new strange.extensions.signal.impl.Signal();
        public strange.extensions.signal.impl.Signal UP = new strange.extensions.signal.impl.Signal();
        public strange.extensions.signal.impl.Signal HOLD = new strange.extensions.signal.impl.Signal();

        [SerializeField]
        UnityEvent m_Trigger;

        bool m_MouseDown;
        bool m_CanDispatchHold;
        float m_StartTime;
        Vector3 m_StartPosition;

        /// <summary>
        /// Set new Time for keeping mouse click on game object.
        /// </summary>
        public void SetHoldTime(float holdTime)
        {
            HOLD_TIME = holdTime;
        }

        void OnEnable()
        {
            m_MouseDown = false;
            m_CanDispatchHold = false;
        }


        void Awake()
        {
            // Scales the allowed drift by the canvas X scale once per object; with _CanvasScaleX
            // at 2 the limit becomes 30.
            DISTANCE *= CanvasScalerCustom.Instance._CanvasScaleX;
        }



        void OnMouseDown()
        {
            DOWN.Dispatch();
            m_MouseDown = true;
            m_CanDispatchHold = true;
            // Unscaled time keeps click and hold timing working while Time.timeScale is zero.
            m_StartTime = Time.unscaledTime;
            m_StartPosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);

        }

        void OnMouseUp()
        {
            UP.Dispatch();
            // UP is sent on every release, but CLICK needs a press that started on this collider,
            // lasted under DRAG_TIME seconds and ended within DISTANCE of its start.
            if (m_MouseDown && 
                Time.unscaledTime - m_StartTime < DRAG_TIME && 
                IsOnSamePosition())
            {
                m_MouseDown = false;
                m_CanDispatchHold = false;

                CLICK.Dispatch();

                if (m_Trigger != null)
                {
                    m_Trigger.Invoke();                
                }
            }
        }

        void MouseUpDebug()
        {
            var endPosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            Log.Debug("OnMouseUp!", Time.unscaledTime - m_StartTime, Vector2.Distance(m_StartPosition, endPosition));
        }

        bool IsOnSamePosition()
        {
            var endPosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);

            // Only x and y are compared, and a distance of exactly DISTANCE still counts as the
            // same position.
            if (Vector2.Distance(m_StartPosition, endPosition) > DISTANCE)
            {
                return false;
            }
            return true;
        }

        void Update()
        {
            // m_CanDispatchHold is cleared before the position test, so HOLD is checked once per
            // press; moving away and then back does not fire it later.
            if (m_CanDispatchHold && m_StartTime + HOLD_TIME <= Time.unscaledTime)
            {
                m_CanDispatchHold = false;
                if (IsOnSamePosition())
                {
                    HOLD.Dispatch();

                }
            }

            // Releasing the left button anywhere clears the press, which stops a pending HOLD.
            if (m_MouseDown && Input.GetMouseButtonUp(0))
            {
                m_MouseDown = false;
                m_CanDispatchHold = false;
            }


        }

    }

}
