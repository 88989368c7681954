/*
 * Moves this object around a target in the XY plane, keeping its own z. Update2 advances the angle
 * in radians by GetDeltaTime times _rotationSpeed, negated when _Baskwards. It then places the
 * object at sin for x and cos for y times the radius, so angle 0 sits directly above the target.
 */
using System;
using Nordedor.Framework.Core.Utilities;
using UnityEngine;
using Nordedor.Framework.Core.Helpers;
namespace Nordedor.Framework.Components
{
	public class CirclingComponent : UpdateInEditor
	{
		float m_angle;

		public float _Radius;
		public Transform _TargetToCircleAround;
		public bool _ScaleRadius;
		public bool _Baskwards;
		[Range(0.0f, 10)]
		public float _rotationSpeed;

		public void SetAngleOffset(float angle)
        {
			m_angle = angle;
        }

		public void SetTargert(Transform target)
        {
			// With _Baskwards the offset is negated, placing the object on the opposite side of
			// the target.
			var offset = (_Baskwards ? -1 : 1)* new Vector3(Mathf.Sin(m_angle), Mathf.Cos(m_angle)) * GetRadius();
			transform.position = new Vector3(target.position.x, target.position.y, transform.position.z) + offset;
			_TargetToCircleAround = target;
		}

		public void Move(Vector3 position)
        {
			transform.localPosition = position;
        }


		protected override void Update2()
		{
			if (_TargetToCircleAround != null)
			{

				m_angle += (_Baskwards ? -1 : 1) * (GetDeltaTime() * _rotationSpeed);
				
				
				if(float.IsNegativeInfinity(m_angle) || float.IsPositiveInfinity(m_angle))
				{
					m_angle = 0;
				}
				var offset = new Vector3(Mathf.Sin(m_angle), Mathf.Cos(m_angle)) * GetRadius();
				transform.position = new Vector3(_TargetToCircleAround.position.x, _TargetToCircleAround.position.y, transform.position.z) + offset;
			}
		}

		float GetRadius()
		{
			if (!_ScaleRadius)
			{
				return _Radius;
			}
			return _Radius * ScreenSizeHelper.GetCanvasScale().y;
		}

	}
}
