/*
 * Vertical scroll directions: TopToBottom or BottomToTop.
 */
using UnityEngine;

namespace Nordedor.Framework.Scrolling.InfinityScrollView.Script
{
	public enum VerticalType
	{
		TopToBottom,
		BottomToTop
	}
}
