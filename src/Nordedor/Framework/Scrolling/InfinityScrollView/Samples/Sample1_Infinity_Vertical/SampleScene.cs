/*
 * Scene choices for the infinite scroll samples: three samples and an _Invert variant of each.
 */
using System;
using UnityEngine;
using Nordedor.Framework.Scrolling.InfinityScrollView.Script;
using Random = UnityEngine.Random;

namespace Nordedor.Framework.Scrolling.InfinityScrollView.Samples.Sample1_Infinity_Vertical
{
    public enum SampleScene
    {
        /// <summary>
        /// The _Invert members come after all three plain ones, so a sample's inverted value is its
        /// own value plus 3.
        /// </summary>
        Sample1,
        Sample2,
        Sample3,
        Sample1_Invert,
        Sample2_Invert,
        Sample3_Invert,
    }
}
