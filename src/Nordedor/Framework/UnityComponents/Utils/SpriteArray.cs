/*
 * Serializable struct that wraps a Sprite array, with an indexer reading and writing _Values
 * directly under the array's own bounds checks.
 */
using System;
using UnityEngine;

namespace Nordedor.Framework.UnityComponents.Utils
{
    [Serializable]
    public struct SpriteArray
    {
        public Sprite[] _Values;

        public Sprite this[int key]
        {
            get { return _Values[key]; }
            set { _Values[key] = value; }
        }
    }
}
