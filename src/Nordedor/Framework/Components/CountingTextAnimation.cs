/*
 * Connects the counting animation to a legacy UI Text, reading and writing its text directly.
 */
using Nordedor.Framework.Core.Helpers;

using TMPro;

using UnityEngine;
using UnityEngine.UI;

namespace Nordedor.Framework.Components
{
	[RequireComponent(typeof(Text))]
	public class CountingTextAnimation : CountingTextAnimationBase<Text>
	{
		 
		public override string text
		{
			get { return _Text.text; }
			set { _Text.text = value;}
		}

	}
}
