/*
 * Timer filling kinds: Mana or Healing.
 */
namespace _Scripts.Events
{
    public enum TimerFillingType
    {
        Mana,
        Healing
    }
}
