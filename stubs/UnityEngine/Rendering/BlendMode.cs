// Stand-in for Unity's UnityEngine.Rendering.BlendMode (blend factors passed to Material.SetInt; Unity's values).
namespace UnityEngine.Rendering
{
    public enum BlendMode
    {
        Zero = 0,
        One = 1,
        SrcColor = 3,
        SrcAlpha = 5,
        OneMinusSrcAlpha = 10
    }
}
