/*
 * A pooled UI image whose sprite, color and size setters return the same instance, so calls chain.
 * Movement is handed to the assigned MoveFromCircle component, and callbacks subscribe to that
 * component's signals, so both serialized references must be set before use.
 */
using DG.Tweening;
using System;
using Nordedor.Framework.Core.CanvasScaler;
using Nordedor.Framework.Core.ObjectPooling;
using UnityEngine;
using UnityEngine.UI;

namespace Nordedor.Framework.Components
{
    public class PoolablePointGraphic : PoolableGameObject
    {
        public Image _Graphic;
        public MoveFromCircle _MoveFromCircleScript;

        public PoolablePointGraphic SetSprite(Sprite sprite)
        {
            _Graphic.sprite = sprite;
            return this;
        }

        public PoolablePointGraphic SetColor(Color color)
        {
            _Graphic.color = color;
            return this;
        }

        public PoolablePointGraphic SetSize(Vector2 size)
        {
           // sizeDelta equals the drawn size only while the anchors coincide; with stretched
           // anchors it is an offset.
           GetComponent<RectTransform>().sizeDelta = size;
            return this;
        }

        public Vector2 GetSize()
        {
            return GetComponent<RectTransform>().sizeDelta;
        }

        public void Move(Vector3 from, Vector3 to,float acceleration=0.6f)
        {
            _MoveFromCircleScript.Init(from, to, acceleration);
        }
        public void MoveLocal(Vector3 from, Vector3 to, float acceleration = 0.6f)
        {
            // With the scaler present, points go into its local space and acceleration scales by
            // its vertical scale, e.g. 0.6 at scale 2 becomes 1.2.
            if(CanvasScalerCustom.Instance)
                _MoveFromCircleScript.LocalMove(CanvasScalerCustom.Instance.transform.InverseTransformPoint(from), CanvasScalerCustom.Instance.transform.InverseTransformPoint(to), acceleration* CanvasScalerCustom.Instance._CanvasScaleY);
            else _MoveFromCircleScript.Init(from, to, acceleration);
        }
        public PoolablePointGraphic AddMoveStartCallback(Action callback)
        {
            // Each call adds another listener; earlier ones stay attached.
            _MoveFromCircleScript.SIGNAL_BEFORE_FINISH.AddListener(callback);
            return this;
        }
        public PoolablePointGraphic AddMoveFinishedCallback(Action callback)
        {
            _MoveFromCircleScript.SIGNAL_COMPLETED.AddListener(callback);
            return this;
        }
    }
}
