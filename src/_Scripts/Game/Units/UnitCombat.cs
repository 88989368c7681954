using _Scripts.Units;

namespace _Scripts.Game.Units
{
    /// <summary>
    /// Runtime stack of one unit type in combat, tracking its current count against the count it
    /// started with.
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
