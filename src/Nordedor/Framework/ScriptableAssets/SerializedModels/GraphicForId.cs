/*
 * Id-to-sprite pair searched by IdBasedGraphic, where the earliest matching Id wins.
 */
using System;
using UnityEngine;


namespace Nordedor.Framework.ScriptableAssets.SerializedModels
{
    [Serializable]
    public class GraphicForId
    {
        public Int32 Id;
        public Sprite Graphic;
    } 
}
