// Stand-in for the Line2D asset's renderer component (Line2D.Line2DRenderer): nothing is drawn; it keeps
// the width multiplier that Line2DRendererAnimator sets.
namespace Line2D
{
    public class Line2DRenderer : UnityEngine.MonoBehaviour
    {
        public float widthMultiplier = 1f;
    }
}
