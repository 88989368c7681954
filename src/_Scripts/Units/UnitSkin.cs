using System;
using UnityEngine;

namespace _Scripts.Units
{
    /// <summary>
    /// How a unit looks.
    /// </summary>
    [Serializable]
    public class UnitSkin
    {
        public Sprite UnitSprite;
    }
}
