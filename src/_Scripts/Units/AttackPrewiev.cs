/*
 * Attack preview with minimum and maximum results, an attack icon and a resistance value.
 */
using UnityEngine;

namespace _Scripts.Units
{
    public struct AttackPrewiev
    {
        public AttackResult Minimum;
        public AttackResult Maximum;
        public Sprite AttackIcon;
        public float Resistance;
    }
}
