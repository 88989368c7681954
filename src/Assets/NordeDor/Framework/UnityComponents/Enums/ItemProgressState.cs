/*
 * Item progress from Locked, the zero default, through Completed.
 */
namespace Assets.Nordedor.Framework.UnityComponents.Enums
{
    public enum ItemProgressState
    {
        Locked = 0,
        Unlocked = 1,
        Completed = 2,
    }
}
