/*
 * Maps a bool to one of two sprites set on the asset: false yields _FalseGaphic, true yields
 * _TrueGaphic, and an unset field yields null.
 */
using UnityEngine;


namespace Nordedor.Framework.ScriptableAssets
{
    [CreateAssetMenu(fileName = "BoolBasedGraphic", menuName = "State Based/bool/Graphic")]
    public class BoolBasedGraphic : ScriptableObject
    {
        public Sprite _TrueGaphic;
        public Sprite _FalseGaphic;
        
        public Sprite GetGraphic(bool state)
        {
            if (!state)
                return _FalseGaphic;
            return _TrueGaphic;
        }
    } 
}
