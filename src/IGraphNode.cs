/// <summary>
/// Node in a graph that can report its distance to another node.
/// </summary>
public interface IGraphNode
{
    int GetDistance(IGraphNode other);
}
