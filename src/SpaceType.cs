/// <summary>
/// Choice between two- and three-dimensional space, with 2D being zero.
/// </summary>
internal enum SpaceType
{
    TwoDimesional = 0,
    ThreeDimensional = 1
}
