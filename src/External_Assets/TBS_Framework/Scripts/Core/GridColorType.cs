namespace External_Assets.TBS_Framework.Scripts.Core
{
    /// <summary>
    /// Ids of the grid's colours in the cells' IdBasedColor asset.
    /// </summary>
    public static class GridColorType
    {
        public const int Reachable = 1;
        public const int OnPath = 2;
        public const int AttackIcon = 3;
        public const int EndPath = 4;
        public const int AttackPath = 5;
    }
}
