/*
 * Detail card kinds: Hero, Unit or Spell.
 */
using UnityEngine;

namespace _Scripts.UI.FightDetailPopup
{
    public enum CardDetailType
    {
        Hero,
        Unit,
        Spell
    }
}
