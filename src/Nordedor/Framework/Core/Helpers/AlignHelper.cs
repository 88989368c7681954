/*
 * Lays out the direct children of this object on a grid in local space, skipping any listed in
 * _IgnoreListTransforms. RefreshPosition fills rows of _ItemsWidth items from (_StartX, _StartY),
 * stepping by _SpaceWidth and _SpaceHeight, and can shift the columns so the filled width is
 * centred on x = 0.
 */
using System.Collections.Generic;
using Nordedor.Framework.Core.EditorAtributes;
using UnityEngine;

namespace Nordedor.Framework.Core.Helpers
{
    [ExecuteInEditMode]
    public class AlignHelper : MonoBehaviour
    {
        public Transform[] _IgnoreListTransforms;

        /// <summary>
        /// Items per row. RefreshPosition divides by this value and takes it as a modulus, so it
        /// must be at least 1.
        /// </summary>
        public int _ItemsWidth = 1;
        public float _SpaceWidth;
        public float _SpaceHeight;
        
        public float _StartX;
        public float _StartY;

        public bool _Enabled;

        public bool _CenterX;

        public void RefreshPosition()
        {
            if (!_Enabled)
                return;

            // Passing true includes inactive children. The result also holds this transform and
            // deeper descendants, and the parent test below drops them.
            var allTransforms = GetComponentsInChildren<Transform>(true);

            var children = new List<Transform>();
            for (int i = 0; i < allTransforms.Length; i++)
            {
                var tr = allTransforms[i];
                
                if(tr.parent == gameObject.transform && IndexOf(_IgnoreListTransforms, tr) == -1)
                    children.Add(tr);
            }

            var col = 0f;
            
            // Centring example: with 3 children, _ItemsWidth 4 and _SpaceWidth 100, usedWidth is 3
            // and col = -150 + 50 = -100, so the items land at -100, 0 and 100.
            if (_CenterX)
            {
                int usedWidth = children.Count;

                if (children.Count >= _ItemsWidth)
                    usedWidth = _ItemsWidth;

                col -= usedWidth*_SpaceWidth*0.5f;
                col += _SpaceWidth * 0.5f;
            }
            
            for (var index = 0; index < children.Count; index++)
            {
                // The column is index % _ItemsWidth and the row is index / _ItemsWidth. z is set
                // to 0.
                children[index].localPosition = new Vector3(col + _StartX + ((index%_ItemsWidth)*_SpaceWidth), _StartY+((index / _ItemsWidth)*_SpaceHeight));
            }
        }



        public int IndexOf(Transform[] array, Transform item)
        {
            for (var index = 0; index < array.Length; index++)
            {
                var arrayItem = array[index];

                if (arrayItem == item)
                {
                    return index;
                }
            }

            return -1;
        }
    }
}
