/*
 * Horizontal scroll directions: LeftToRight or RigthToLeft.
 */
using UnityEngine;

namespace Nordedor.Framework.Scrolling.InfinityScrollView.Script
{
	public enum HorizontalType
	{
		LeftToRight ,
		RigthToLeft
	}
}
