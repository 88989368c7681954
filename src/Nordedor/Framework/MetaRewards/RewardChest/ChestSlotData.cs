/*
 * Serializable state of one chest slot: index, empty, active and unlocked flags, and a chest id.
 */
namespace Nordedor.Framework.MetaRewards.RewardChest
{
    [System.Serializable]
    public struct ChestSlotData
    {
        public int SlotIndex;
        /// <summary>
        /// IsEmpty and ChestId are separate fields, so ChestId may still hold a value when the slot
        /// is empty.
        /// </summary>
        public bool IsEmpty;
        public bool Active;
        public int ChestId;
        public bool Unlocked;
    }
}
