/*
 * Infinite scroll axis: Vertical or Horizontal.
 */
using UnityEngine;

namespace Nordedor.Framework.Scrolling.InfinityScrollView.Script
{
	public enum InfinityType
	{
		Vertical ,
		Horizontal
	}
}
