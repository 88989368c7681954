/// <summary>
/// Which sounds get ducked: none, effects only, music only, or all.
/// </summary>
public enum SoundDuckingSetting
{
    DoNotDuck = 0,
    OnlyDuckSFX = 1,
    OnlyDuckMusic = 2,
    DuckAll = 3
}
