/*
 * Generic listener that receives a T sender and has OnEnable and OnDisable hooks.
 */
namespace Nordedor.Framework.GameEvents.Interfaces
{
    public interface IGameEventListener<T>
    {
        void OnEventInvoke(T sender);
        void OnEnable();
        void OnDisable();
    }
}
