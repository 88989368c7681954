using System.Collections.Generic;

namespace _Scripts.Units
{
    /// <summary>
    /// A hero's stacks, at most one per template.
    /// </summary>
    public interface IUnitArmy<S, T> where S : IUnitStack<T> where T : IUnitTemplate
    {
        List<S> Army { get; }
        void AddStack(S stack);
        void Remove(T unit);
        void RemoveDead();
    }
}
