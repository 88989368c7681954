/*
 * Reward amount kinds: Range or a fixed Amount.
 */
using UnityEngine;

namespace Nordedor.Framework.MetaRewards.Amounts
{
    public enum AmountType { Range, Amount }
}
