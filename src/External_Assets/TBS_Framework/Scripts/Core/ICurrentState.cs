/*
 * Generic state holder: read State, and change it through TransitionState.
 */
namespace External_Assets.TBS_Framework.Scripts.Core
{
    public interface ICurrentState<T>
    {
        T State { get; }

        void TransitionState(T state);
    }
}
