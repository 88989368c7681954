/*
 * Cycles sceneNow through values 0 to 5 and loads the scene named after it; 5 wraps to 0.
 */
using UnityEngine;

namespace Nordedor.Framework.Scrolling.InfinityScrollView.Samples.Sample1_Infinity_Vertical
{
	public class SampleGlobalValue
	{
		public static SampleScene sceneNow;

		public static void GoToNextSample()
		{
			sceneNow = (SampleScene)(((int)sceneNow + 1) % 6);
			Application.LoadLevel(sceneNow.ToString());
		}
	}
}
