/*
 * Animates the scale, position and rotation of target on each Update2 tick of the UpdateInEditor
 * base, with each channel switched on separately. Each channel gets a phase t from one of two
 * sources. It either comes from its own TimingWrapper, or from an accumulator advanced by
 * deltaTime divided by the duration, wrapped with %1 and reshaped by GetOverrideT. Scale lerps
 * between the two scaleSize values. Position lerps either between two fixed points or from
 * _StartingPosition by moveSize, with a direction flag. Rotation either spins freely or swings
 * between Z limits. Inspector buttons reset the transform or capture the starting position.
 */
using Nordedor.Framework.Components.DORDELIX;
using Nordedor.Framework.Core.EditorAtributes;
using Nordedor.Framework.Core.Utilities;
using UnityEngine;

namespace Nordedor.Framework.Components
{
    public class TransformAnimator : UpdateInEditor, IInspectable
    {
        public Transform target;

        public TimingWrapper.ANIMATION_TYPE _AnimationGlobalType;
        public bool _CustomAnimation = false;
        [ConditionalHide("_CustomAnimation", true)]
        public AnimationCurve _CustomCurve;
        /// <summary>
        /// These accumulators count in cycles and grow without bound. Only their fractional part is
        /// used.
        /// </summary>
        private float m_scaleTimeInterator = 0;
        private float m_moveTimeIterator = 0;
        private float m_rotationIterator = 0;


        [Header("Rotation")]
        public bool animateRotation;
        public bool _LimitRotation;
        [ConditionalHide("_LimitRotation", true)]
        public Vector2 _AngleZLimitation = new Vector2(-90, 90f);

        [ConditionalHide("_LimitRotation", true)]
        public float _AngleZShift;
        [ConditionalHide("_LimitRotation", true, true)]
        public Vector3 roationAxis = new Vector3(0, 0, -1);

        public bool _TimeRotationCustom = false;
        [ConditionalHide("_TimeRotationCustom", true)]
        public TimingWrapper _CustomRotationTime;
        [ConditionalHide("_TimeRotationCustom", true, true)]
        public float _rotationDuration = 1f;


        [Header("Scaling")]
        public bool animateScale;
        public bool scaleX = true;
        public bool scaleY = true;
        public bool _TimeScaleCustom = false;
        [ConditionalHide("_TimeScaleCustom", true)]
        public TimingWrapper _CustomScaleTime;
        [Space(2)]
        [ConditionalHide("_TimeScaleCustom", true, true)]
        public float _scaleDuration = 0.5f;
        public Vector2 scaleSize = new Vector2(1, 1.25f);

        [Header("Move")]
        public bool animateMove;
        public bool moveX = true;
        public bool moveY = true;
        public bool _TimeMovingCustom = false;
        [ConditionalHide("_TimeMovingCustom", true)]
        public TimingWrapper _CustomMoveTime;
        [Space(2)]
        [ConditionalHide("_TimeMovingCustom", true, true)]
        public float _moveDuration = 0.5f;
        public Vector2 moveSize = new Vector2(0, 0);
        public Vector2 _StartingPosition = Vector2.zero;
        [Header("Komponenta sa bude hybat iba z bodu A do bodu B")]
        public bool _SetCustomPositions;
        [ConditionalHide("_SetCustomPositions", true)]
        public Vector3 _StartPosition = new Vector3(0, 0, 0);
        [ConditionalHide("_SetCustomPositions", true)]
        public Vector3 _EndPosition = new Vector3(100, 100, 0);

        private bool m_positiveMove = true;

        [ShowAsButton("nastavit scale na 1 rotation na 0 a ulozi novy vychodziu poziciu")]
        public void ResetToDefault()
        {
            target.transform.localPosition = new Vector3(0, 0, 0);
            target.transform.localRotation = new Quaternion(0, 0, 0, 0);
            target.transform.localScale = new Vector3(1, 1, 1);
            _StartingPosition = Vector2.zero;
        }

        [ShowAsButton("Ulozi novu vychodziu poziciu")]
        public void SaveDefaultPosition()
        {
            // Converting to Vector2 drops the z coordinate of the local position.
            SetStartingposition(target.localPosition);
        }

        private void SetStartingposition(Vector2 position)
        {
            _StartingPosition = position;
        }

        private void Awake()
        {
            if (target == null)
            {
                // If target is unassigned, it falls back to a RectTransform on this same object.
                target = GetComponent<RectTransform>();
            }
        }

        private void OnValidate()
        {
            // OnValidate runs after inspector edits. All three custom timers are reset together
            // whenever the move timer exists.
            if (_CustomMoveTime != null)
            {
                _CustomMoveTime.Reset();
                _CustomScaleTime.Reset();
                _CustomRotationTime.Reset();
            }
        }

        public void ResetScaleTime()
        {
            if (_CustomScaleTime != null)
            {
                // This restarts the scale cycle at phase 0, both for the built-in accumulator and
                // for the custom timer.
                m_scaleTimeInterator = 0;
                _CustomScaleTime.Reset();
            }
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            if (_CustomMoveTime != null)
            {
                _CustomMoveTime.OnEnable();
                _CustomScaleTime.OnEnable();
                _CustomRotationTime.OnEnable();
            }
        }

        protected override void Update2()
        {
            if (animateScale)
            {
                // Duration is raised to MINIMAL_DURATION. The next check keeps it positive, so the
                // division below never uses zero or a negative value.
                if (_scaleDuration < TimingWrapper.MINIMAL_DURATION)
                    _scaleDuration = TimingWrapper.MINIMAL_DURATION;
                if (_scaleDuration <= 0)
                    _scaleDuration = 0.0001f;

                float t = 0;
                if (_TimeScaleCustom)
                {
                    t = _CustomScaleTime.Update(GetDeltaTime());
                }
                else
                {
                    // Example: with a duration of 0.5 and a deltaTime of 0.1, the accumulator
                    // gains 0.2 per tick. After 6 ticks it is 1.2, and %1 gives 0.2, so each cycle
                    // jumps back to scaleSize.x.
                    m_scaleTimeInterator += (GetDeltaTime()) / _scaleDuration;
                    t = GetOverrideT(m_scaleTimeInterator % 1);
                }

                float resultScale = Mathf.Lerp(scaleSize.x, scaleSize.y, t);
                // Scaling only one axis also writes resultScale into z. When both flags are off,
                // the scale is left unchanged.
                if (scaleX && scaleY)
                    target.localScale = new Vector3(resultScale, resultScale, resultScale);
                else if (scaleX)
                    target.localScale = new Vector3(resultScale, target.localScale.y, resultScale);
                else if (scaleY)
                    target.localScale = new Vector3(target.localScale.x, resultScale, resultScale);
            }

            if (animateMove)
            {
                if (_moveDuration < TimingWrapper.MINIMAL_DURATION)
                    _moveDuration = TimingWrapper.MINIMAL_DURATION;

                float t = 0;

                if (_TimeMovingCustom)
                {
                    t = _CustomMoveTime.Update(GetDeltaTime());
                }
                else
                {
                    m_moveTimeIterator += (GetDeltaTime()) / _moveDuration;
                    t = GetOverrideT(m_moveTimeIterator % 1);
                }

                if (_SetCustomPositions)
                {
                    // Because t wraps, the target snaps back to _StartPosition at the start of
                    // every cycle.
                    target.localPosition = Vector3.Lerp(_StartPosition, _EndPosition, t);
                }
                else
                {
                    // When m_positiveMove is true, the target goes from the start toward start +
                    // moveSize. When it is false, the same lerp runs backwards.
                    float resultX = m_positiveMove ? Mathf.Lerp(_StartingPosition.x, _StartingPosition.x + moveSize.x, t) : Mathf.Lerp(_StartingPosition.x + moveSize.x, _StartingPosition.x, t);
                    float resultY = m_positiveMove ? Mathf.Lerp(_StartingPosition.y, _StartingPosition.y + moveSize.y, t) : Mathf.Lerp(_StartingPosition.y + moveSize.y, _StartingPosition.y, t);

                    if (moveX && moveY)
                        target.localPosition = new Vector2(resultX, resultY);
                    else if (moveX)
                        target.localPosition = new Vector2(resultX, target.localPosition.y);
                    else if (moveY)
                        target.localPosition = new Vector2(target.localPosition.x, resultY);

                    // Either axis can flip the direction. Both tests run in order, so when both
                    // hold the flag ends true. A moveSize component of zero or less satisfies the
                    // first test at once.
                    if (target.localPosition.x - _StartingPosition.x >= moveSize.x || target.localPosition.y - _StartingPosition.y >= moveSize.y)
                        m_positiveMove = false;
                    if (target.localPosition.x <= _StartingPosition.x || target.localPosition.y <= _StartingPosition.y)
                        m_positiveMove = true;
                }
            }
            if (animateRotation)
            {
                if (_rotationDuration < TimingWrapper.MINIMAL_DURATION)
                    _rotationDuration = TimingWrapper.MINIMAL_DURATION;

                if (!_LimitRotation)
                {
                    // Free spin turns 360 degrees per duration, scaled by each axis component.
                    // Example: a duration of 2 and a deltaTime of 0.5 give 90, so the default axis
                    // turns -90 degrees about Z.
                    float angleStep = ((GetDeltaTime()) * 360) / _rotationDuration;

                    target.Rotate(roationAxis.x * angleStep, roationAxis.y * angleStep, roationAxis.z * angleStep);
                    // Rotation is the last channel, so this return skips nothing today. Any code
                    // added below would be skipped during free spin.
                    return;
                }

                // The accumulator keeps advancing even while the custom timer supplies t.
                m_rotationIterator += (GetDeltaTime()) / _rotationDuration;
                float t = 0;
                if (_TimeRotationCustom)
                {
                    t = _CustomRotationTime.Update(GetDeltaTime());
                }
                else
                {
                    t = GetOverrideT(m_rotationIterator % 1);
                }
                // Example: limits of (-90, 90), a shift of 10 and t of 0.25 give Lerp(-80, 100,
                // 0.25), which is -35. This sets the world rotation and zeroes X and Y.
                float result = Mathf.Lerp(_AngleZLimitation.x + _AngleZShift, _AngleZLimitation.y + _AngleZShift, t);
                target.rotation = Quaternion.Euler(0f, 0f, result);
            }
        }

        /// <summary>
        /// Maps a phase from 0 to 1 through the custom curve when _CustomAnimation is set, and
        /// otherwise through the global animation type. Values from the custom timers do not pass
        /// through here.
        /// </summary>
        private float GetOverrideT(float t)
        {
            if (_CustomAnimation)
                return _CustomCurve.Evaluate(t);
            else
                return TimingWrapper.GetOverrideTime(t, _AnimationGlobalType);
        }
    }
}
