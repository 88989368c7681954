/*
 * Offsets a RectTransform by how far a graphic overhangs the reference canvas along the move
 * direction. Start caches the graphic's size and the reference resolution, and must run before
 * MoveGraphic.
 */
using UnityEngine;

namespace Nordedor.Framework.Scrolling
{
    public class RectTransformMoveableGraphic : MoveableGraphic
    {
        //Internal Data
        Vector2 m_dimensions;
        Vector2 m_canvasSize;
        RectTransform m_transform;

        new public void Start()
        {
            base.Start();
            m_transform = _Graphic.GetComponent<RectTransform>();

            if (m_transform)
            {
                m_dimensions = m_transform.sizeDelta;
            }

            if (Core.CanvasScaler.CanvasScalerCustom.Instance)
            {
                // Without a CanvasScalerCustom instance the canvas size stays zero, so the offset
                // becomes the graphic's full reduced size.
                m_canvasSize = new Vector2(Core.CanvasScaler.CanvasScalerCustom.Instance._RefrenceWidth, Core.CanvasScaler.CanvasScalerCustom.Instance._RefrenceHeight);
            }
        }

        public override void MoveGraphic(Vector2 moveInterval, float speed = 1, float shift = 0f)
        {
            // Example: moveInterval (0,1), height 3000, shift 0.25 and canvas height 1920 give
            // 2250 - 1920 = 330, so anchoredPosition becomes (0,-330); the position is set
            // outright, not added to.
            float distance = this.GetDimension(moveInterval, shift) - GetCanvasDimension(moveInterval);
            m_transform.anchoredPosition = -(moveInterval * distance);
        }

        /// <summary>
        /// Picks the graphic's height or width, reduced by the shift fraction, depending on the move direction
        /// </summary>
        /// <param name="move">Vector2 to proccess, should be a unit vector</param>
        private float GetDimension(Vector2 move, float shift)
        {
            // Only a positive y picks height; (0,-1), (1,0) and (0,0) all use width.
            if (move.y > 0)
                return m_dimensions.y - m_dimensions.y * shift;
            else return m_dimensions.x - m_dimensions.x * shift;
        }

        private float GetCanvasDimension(Vector2 move)
        {
            if (move.y > 0)
                return m_canvasSize.y;
            else return m_canvasSize.x;
        }
    }
}
