/*
 * Id-to-color pair that IdBasedColor searches; repeated ids are allowed, the first wins.
 */
using System;
using UnityEngine;

namespace Nordedor.Framework.ScriptableAssets.SerializedModels
{
	[Serializable]
	public class ColorForId
	{
		public Int32 Id;
		public Color Color;
	}
}
