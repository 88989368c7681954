/*
 * Scrolls a graphic by moving the main texture offset on its rendering material.
 */
using UnityEngine;

namespace Nordedor.Framework.Scrolling
{
    public class TextureOffsetMoveableGraphic : MoveableGraphic
    {
        public override void MoveGraphic(Vector2 moveInterval, float speed = 1, float shift = 0){
            if( _Graphic.materialForRendering == null ) throw new System.MissingMemberException("Please asign Image texture material");

            // A zero interval leaves the offset unchanged, whatever the shift is. For example,
            // shift 0.5, speed 2 and interval (0.1, 0) give (1, 1) + (0.2, 0) = (1.2, 1).
            if( moveInterval != Vector2.zero)
                _Graphic.materialForRendering.SetTextureOffset("_MainTex", new Vector2(shift * speed, shift * speed) + moveInterval * speed );
        }
    }
}
