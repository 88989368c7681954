/// <summary>
/// Hex offset layout: even or odd shifted columns (q) or rows (r).
/// </summary>
public enum HexGridType
{
    even_q,
    odd_q,
    even_r,
    odd_r

}
