namespace External_Assets.TBS_Framework.Scripts.Core
{
    /// <summary>
    /// Ids of the grid's sprites in the cells' IdBasedGraphic asset.
    /// </summary>
    public static class GridGraphicsType
    {
        public const int OutlineFill = 1;
        public const int AttackIcon = 2;
        public const int AttackFill = 3;
    }
}
