using _Scripts.Fractions;

namespace _Scripts.Units
{
    /// <summary>
    /// What a unit is, independent of how many stand in a stack: identity, looks, type, faction,
    /// tier, drawn height and the number of cells it covers.
    /// </summary>
    public interface IUnitTemplate
    {
        int Id { get; }
        string Name { get; }
        UnitSkin UnitSkin { get; }
        UnitType UnitType { get; }
        Fraction UnitFraction { get; }
        int UnitTier { get; }
        float UnitHeight { get; }
        /// <summary>
        /// Cells the unit covers in a row (1 or 2).
        /// </summary>
        int UnitSize { get; }
    }
}
