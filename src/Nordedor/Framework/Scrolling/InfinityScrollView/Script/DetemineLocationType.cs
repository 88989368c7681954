/*
 * Whether item locations come from object creation or an override.
 */
using UnityEngine;

namespace Nordedor.Framework.Scrolling.InfinityScrollView.Script
{
	public enum DetemineLocationType
	{
		BaseOnObjectCreate,
		OverrideLocation
	}
}
