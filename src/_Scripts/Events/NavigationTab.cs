/*
 * Navigation tabs; Units aliases Army with the same value, 0.
 */
namespace _Scripts.Events
{
    public enum NavigationTab
    {
        Army,
        Spells,
        Heroes,
        Units = Army
    }
}
