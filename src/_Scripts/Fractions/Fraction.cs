/*
 * Editor asset describing a fraction by icon, numeric Id and a display color that defaults to
 * white.
 */
using UnityEngine;

namespace _Scripts.Fractions
{
    [CreateAssetMenu(menuName = "Heroes/Fractions/Fraction")]
    public class Fraction:ScriptableObject
    {
        public Sprite Icon;
        public int Id;
        public Color Color = Color.white;
        
    }
}
