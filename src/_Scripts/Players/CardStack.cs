/*
 * Serializable pair of card id and how many of it are held.
 */
using System;

namespace _Scripts.Players
{
    [Serializable]
    public struct CardStack
    {
        public int CardId;
        public int Count; 
    }
}
