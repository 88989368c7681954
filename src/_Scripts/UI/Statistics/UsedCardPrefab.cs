/*
 * Shows a card's name and icon and either tints its colored objects or restores their own colors.
 */
using System.Collections.Generic;
using _Scripts.Cards;
using _Scripts.Utils;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace _Scripts.UI.Statistics
{
	public class UsedCardPrefab : MonoBehaviour
	{
		public Image CardGraphic;
		public TextMeshProUGUI CardName;
		public Image Border;

		public List<ColoredObject> ColorObjects;

		public void SetCard(string name, Sprite icon , Color color = default)
		{
			CardGraphic.sprite = icon;
			CardName.text = name;
			
			if (ColorObjects != null)
			{
				// The default color is transparent black and restores each object's color. Any
				// other color, even fully transparent white, is applied.
				if (color != default)
				{
					ColorObjects.ForEach(x => x.SetColor(color));
				}
				else
				{
					ColorObjects.ForEach(x => x.RestoreColor());
				}
			}
		}
	}
}
