/*
 * Receives PlayerDetails through Init.
 */
namespace _Scripts.Players
{
    public interface IPlayerDetailsInjector
    {
        void Init(PlayerDetails details);
    }
}
