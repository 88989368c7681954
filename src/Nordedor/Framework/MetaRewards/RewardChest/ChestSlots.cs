/*
 * Serializable wrapper around a list of chest slot entries.
 */
using System.Collections.Generic;


namespace Nordedor.Framework.MetaRewards.RewardChest
{
    [System.Serializable]
    public struct ChestSlots
    {
        public List<ChestSlotData> SlotData;
    }
}
