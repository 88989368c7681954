/*
 * Asset tagging a unit category with an icon and ranged and flying flags.
 */
using UnityEngine;

namespace _Scripts.Units
{
	[CreateAssetMenu(menuName = "Heroes/Units/Unit Type")]
	public class UnitType : ScriptableObject
	{
		public Sprite Icon;
		public bool Ranged;
		public bool Flying;
	}
}
