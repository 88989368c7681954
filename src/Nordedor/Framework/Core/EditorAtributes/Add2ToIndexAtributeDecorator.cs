namespace Nordedor.Framework.Core.EditorAtributes
{
    /// <summary>
    /// Labels list elements from 2 instead of 0 (the first upgrade is to level 2).
    /// </summary>
    public class Add2ToIndexAtributeDecorator : IIndexDecorator
    {
        public int Decorate(int index)
        {
            return index + 2;
        }
    }
}
