/*
 * Flies an object from a scattered start toward a goal, one step per frame. Each step combines a
 * random outward push that decays with an accelerating pull toward the goal. Init works in world
 * space, and LocalMove works in local space with acceleration scaled by the canvas scaler. Near
 * the goal the object shrinks and fires SIGNAL_BEFORE_FINISH. On arrival or overshoot it fires
 * SIGNAL_COMPLETED and returns itself through PoolableGameObject.
 */
using DG.Tweening;
using strange.extensions.signal.impl;
using Nordedor.Framework.Core;
using Nordedor.Framework.Core.CanvasScaler;
using Nordedor.Framework.Core.Helpers;
using Nordedor.Framework.Core.ObjectPooling;
using UnityEngine;

namespace Nordedor.Framework.Components
{
public class MoveFromCircle : MonoBehaviour
{
    /// <summary>
    /// Each launch draws its starting speed from this range.
    /// </summary>
    public readonly Vector2 _speedRange = new Vector2(0, 0.3f);

    public Signal SIGNAL_COMPLETED = new Signal();
    public Signal SIGNAL_BEFORE_FINISH = new Signal();

    private float _accelreation;
    private Vector3 _startPosition;
    private Vector3 _goalPosition;
    private Vector3 _vectorPower;
    private Vector3 _direction;
    private float _secondPower;
    private float _currentSpeed;
    private float _lastDistace;
    private bool _localMove;

    public void Init(Vector3 startPosition, Vector3 goalPosition, float acceleration = 0.2f, float initScale = 1)
    {
        _localMove = false;
        transform.localScale = Vector3.one * initScale;
        _vectorPower = MathHelper.VectorFromAngle(Random.Range(0f, 360f));
        // The start is pushed up to 50 units along a random direction, and the same direction
        // becomes the outward push.
        _startPosition = transform.position = startPosition + _vectorPower * Random.value * 50;
        _goalPosition = goalPosition;
        // Push strength is 3 to 4.5 and drops by 0.15 per frame, so 3.0 reaches zero after 20
        // frames and 4.5 after 30.
        _secondPower = Random.Range(3f, 4.5f);
        _currentSpeed = Random.Range(_speedRange.x, _speedRange.y);
        _accelreation = acceleration;
        _lastDistace = Vector2.Distance(_goalPosition, _startPosition);
    }

    public void LocalMove(Vector3 startPosition, Vector3 goalPosition, float acceleration = 0.2f, float initScale = 1)
    {
        _localMove = true;
        transform.localScale = Vector3.one * initScale;
        _vectorPower = MathHelper.VectorFromAngle(Random.Range(0f, 360f));
        _startPosition = transform.localPosition = startPosition + _vectorPower * Random.value * 50;
        _goalPosition = goalPosition;
        _secondPower = Random.Range(3f, 4.5f);
        _currentSpeed = Random.Range(_speedRange.x, _speedRange.y);
        // The canvas Y scale is applied only when a scaler instance exists.
        _accelreation = CanvasScalerCustom.Instance != null ? CanvasScalerCustom.Instance._CanvasScaleY * acceleration : acceleration;
        _lastDistace = Vector2.Distance(_goalPosition, _startPosition);
    }

    void Update()
    {
        // Speed grows per frame, not per second. World-space moves also scale the growth by device
        // pixel ratio; local moves don't.
        _currentSpeed += _accelreation * (_localMove ? 1 : (float)ScreenSizeHelper.GetDevicePixelRatio());
        _secondPower -= 0.15f;
        if (_secondPower <= 0)
        {
            _secondPower = 0;
        }

        if (_localMove)
        {
            _direction = MathHelper.VectorDirectionFromPosition(transform.localPosition, _goalPosition);
            // The step is the push times its remaining strength, plus the goal direction times the
            // current speed.
            transform.localPosition += _vectorPower * _secondPower + _direction * _currentSpeed;
        }
        else
        {
            _direction = MathHelper.VectorDirectionFromPosition(transform.position, _goalPosition);
            transform.position += _vectorPower * _secondPower + _direction * _currentSpeed;
        }
        
        var distace = Vector2.Distance(_goalPosition, _localMove ? transform.localPosition : transform.position);
        // Within 100 units the scale becomes distance/100, floored at 0.7, replacing initScale.
        // Distance 85 gives 0.85 and distance 50 gives 0.7.
        if (distace < 100)
        {
            var scale = distace / 100;
            if (scale <= .7f)
            {
                scale = 0.7f;
            }
            transform.localScale = new Vector3(scale, scale, scale);
        }
        if (distace < 100)
        {
            SIGNAL_BEFORE_FINISH.Dispatch();
            // This branch runs every frame inside 100 units, so clearing the listeners after
            // dispatch makes each listener fire once.
            SIGNAL_BEFORE_FINISH.RemoveAllListeners();
        }
        // The move finishes when distance grows (overshoot) or drops under 1. This counts only
        // once the push has decayed below 0.15, so early outward drift is not taken for overshoot.
        if (_lastDistace < distace || Mathf.Abs(distace) < 1)
        {
            if (_secondPower < 0.15)
            {
                SIGNAL_COMPLETED.Dispatch();
                SIGNAL_COMPLETED.RemoveAllListeners();
                // Requires a PoolableGameObject on the same object.
                GetComponent<PoolableGameObject>()._destroy();
            }
        }
        _lastDistace = distace;
    }
}
}
