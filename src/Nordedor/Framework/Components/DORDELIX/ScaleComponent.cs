/*
 * Animates a RectTransform on each update tick with up to three independent effects: a scale pulse
 * between two sizes, a back-and-forth move from a captured starting position, and a steady
 * rotation. The scale and move effects both advance the same counter, so with both on it grows
 * twice per tick. The start position is captured from OnValidate in the editor or from Awake, and
 * movement is measured from it.
 */
using UnityEngine;
using UnityEngine.UI;
using Nordedor.Framework.Core.Utilities;

namespace Nordedor.Framework.Components.DORDELIX
{
    public class ScaleComponent : UpdateInEditor
    {
        [Header("Rotation")] public bool animateRotation;

        [Range(-36, 36)] public float _rotationSpeed;
        [Header("Rotation Axis")] public Vector3 roationAxis = new Vector3(0, 0, 1);

        [Header("Scaling")] public bool animateScale;

        public bool scaleX = true;
        public bool scaleY = true;

        [Space(2)] [Range(0.01f, 2)] public float _scaleSpeed = .5f;
        public Vector2 scaleSize = new Vector2(1, 1.25f);
        /// <summary>
        /// Counts seconds divided by speed. It is taken modulo 3.14, so its sine rises from 0 to 1
        /// and back to 0.
        /// </summary>
        private float m_interator;

        [Header("Move")]
        public bool animateMove;

        public bool moveX = true;
        public bool moveY = true;

        [Space(2)] [Range(0.01f, 2)] public float _moveSpeed = .5f;
        public Vector2 moveSize = new Vector2(0, 0);


        private Vector2 m_startingPosition = Vector2.zero;

        private bool m_positiveMove = true;

        public RectTransform target;

        /// <summary>
        /// Writes only while the stored value is still zero, so the first non-zero position wins.
        /// </summary>
        private void SetStartingposition(Vector2 position)
        {
            if (m_startingPosition == Vector2.zero) m_startingPosition = position;
        }

        private void OnValidate()
        {
            if (target)
            {
                SetStartingposition(target.localPosition);
            }
        }

        private void Awake()
        {
            if (target == null) target = GetComponent<RectTransform>();
            SetStartingposition(target.localPosition);
        }

        protected override void Update2()
        {
            if (animateScale)
            {
                // With _scaleSpeed 0.5, after 0.785 s the counter is 1.57, the sine is 1 and the
                // scale is scaleSize.y (1.25). At 3.14 the counter wraps and the scale returns to
                // scaleSize.x (1).
                m_interator += GetDeltaTime() / _scaleSpeed;
                var sin = Mathf.Sin(m_interator % 3.14f);
                var dualSize = Mathf.Lerp(scaleSize.x, scaleSize.y, sin);

                if (scaleX && scaleY) target.localScale = new Vector2(dualSize, dualSize);
                else if (scaleX) target.localScale = new Vector2(dualSize, target.localScale.y);
                else if (scaleY) target.localScale = new Vector2(target.localScale.x, dualSize);
            }

            if (animateMove)
            {
                m_interator += GetDeltaTime() / _moveSpeed;
                var sin = Mathf.Sin(m_interator % 3.14f);

                // m_positiveMove picks which end the lerp starts from.
                float x = m_positiveMove
                    ? Mathf.Lerp(m_startingPosition.x, m_startingPosition.x + moveSize.x, sin)
                    : Mathf.Lerp(m_startingPosition.x + moveSize.x, m_startingPosition.x, sin);
                float y = m_positiveMove
                    ? Mathf.Lerp(m_startingPosition.y, m_startingPosition.y + moveSize.y, sin)
                    : Mathf.Lerp(m_startingPosition.y + moveSize.y, m_startingPosition.y, sin);

                if (moveX && moveY) target.localPosition = new Vector2(x, y);
                else if (moveX) target.localPosition = new Vector2(x, target.localPosition.y);
                else if (moveY) target.localPosition = new Vector2(target.localPosition.x, y);

                // The check below runs after this one, so when both match, as with the default
                // zero moveSize, the flag ends true.
                if (((target.localPosition.x - m_startingPosition.x) >= moveSize.x)
                    || ((target.localPosition.y - m_startingPosition.y) >= moveSize.y))
                {
                    m_positiveMove = false;
                }

                if (target.localPosition.x <= m_startingPosition.x ||
                    target.localPosition.y <= m_startingPosition.y)
                {
                    m_positiveMove = true;
                }
            }

            if (animateRotation && _rotationSpeed != 0)
            {
                // Gives this tick's degrees at 360 / _rotationSpeed per second, so _rotationSpeed
                // is seconds per turn: 4 gives 90 degrees per second, and a negative value
                // reverses the spin. Zero is skipped above, which avoids dividing by zero.
                var f = GetDeltaTime() * 360f / _rotationSpeed;
                target.Rotate(roationAxis.x * f, roationAxis.y * f, roationAxis.z * f);
            }
        }
    }
}
