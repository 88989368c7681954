using _Scripts.Units;

namespace _Scripts.Game.Units
{
    /// <summary>
    /// Runtime stack of one unit type in combat; in a result, Count is the number lost, compared
    /// with the count it started with.
    /// </summary>
    public class UnitCombat: IUnitStack<IUnitTemplate>
    {
       
        public IUnitTemplate UnitTemplate { get; set; }
        
        public int Count { get; set; }

        public int StartingCount { get; set; }

        public bool HasLoos => Count > 0;

        public bool Dead => Count >= StartingCount;
        


    }
}
