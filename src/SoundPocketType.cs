/// <summary>
/// Pocket mode: Additive at zero or Subtractive at one.
/// </summary>
public enum SoundPocketType
{
    Additive = 0,
    Subtractive = 1
}
