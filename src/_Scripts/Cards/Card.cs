/*
 * Plain data holder for a card's name, icon, color and type.
 */
using _Scripts.Events;
using UnityEngine;

namespace _Scripts.Cards
{
    public class Card
    {
        public string Name;
        public Sprite Icon;
        public Color Color;
        public CardType Type;
    }
}
