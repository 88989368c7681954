/*
 * Serializable pair of card id and index.
 */
using System;

namespace _Scripts.Players
{
    [Serializable]
    public struct CardPosition
    {
        public int CardId;
        public int Index;
    }
}
