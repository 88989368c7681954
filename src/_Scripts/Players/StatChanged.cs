namespace _Scripts.Players
{
    /// <summary>
    /// Numbers of the hero stats a stat point can raise (PlayerHeroChange.StatChanged); raising
    /// magic raises the maximum mana.
    /// </summary>
    public static class StatChanged
    {
        public const int Attack = 1;
        public const int Defense = 2;
        public const int Luck = 3;
        public const int Leadership = 4;
        public const int MaxMana = 5;
    }
}
