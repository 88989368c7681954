/*
 * Card reward kinds: Random or Specific.
 */
using UnityEngine;

namespace _Scripts.Rewards
{
    public enum CardRewardType
    {
        Random,
        Specific
    }
}
