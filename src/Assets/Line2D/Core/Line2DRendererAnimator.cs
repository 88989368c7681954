/*
 * Pulses the width multiplier of a sibling Line2DRenderer while _AnimationWidtth is on, through
 * UpdateInEditor's Update2 hook. A phase advances by elapsed time over _Time and wraps at 1.
 */
using Nordedor.Framework.Core.Utilities;
using UnityEngine;
using Line2D;

namespace Assets.Line2D.Core
{
    [RequireComponent(typeof(Line2DRenderer))]
    public class Line2DRendererAnimator : UpdateInEditor
    {
        public bool _AnimationWidtth = false;

        public Vector2 _Width = new Vector2(1f, 0.5f);
        public float _Time = 1f;

        float m_currentT = 0f;

        Line2DRenderer m_Line2DRenderer;

        protected override void Update2()
        {
            if (_AnimationWidtth)
            {
                if (m_Line2DRenderer == null)
                    m_Line2DRenderer = GetComponent<Line2DRenderer>();

                if (m_Line2DRenderer != null)
                {
                    m_currentT += GetDeltaTime() / _Time;
                    m_currentT %= 1f;
                    // The sine of the phase times about pi blends the widths: phase 0.5 gives
                    // _Width.y (0.5 by default), and phases near 0 or 1 give _Width.x.
                    float width = Mathf.Lerp(_Width.x, _Width.y, Mathf.Sin(m_currentT * 3.1415f));
                    m_Line2DRenderer.widthMultiplier = width;
                }
            }
        }
    }
}
