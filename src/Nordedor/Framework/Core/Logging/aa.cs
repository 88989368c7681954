namespace Nordedor.Framework.Core.Logging
{
    /// <summary>
    /// A name and value pair, used by Log to print an object's properties.
    /// </summary>
    public class aa<TName, TValue>
    {
        public TName Name { get; private set; }
        public TValue Value { get; private set; }

        public aa(TName name, TValue value)
        {
            Name = name;
            Value = value;
        }
    }
}
