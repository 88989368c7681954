namespace _Scripts.Units
{
    /// <summary>
    /// A number of units of one template.
    /// </summary>
    public interface IUnitStack<out T>
    {
        T UnitTemplate { get; }
        int Count { get; set; }
    }
}
