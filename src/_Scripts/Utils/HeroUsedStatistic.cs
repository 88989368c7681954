namespace _Scripts.Utils
{
    /// <summary>
    /// How many fights the player fought with one hero (an entry of GameStatistics.HerosUsed).
    /// Hero is the hero asset's name (Hero.name).
    /// </summary>
    [System.Serializable]
    public class HeroUsedStatistic
    {
        public string Hero;
        public int Count;
    }
}
