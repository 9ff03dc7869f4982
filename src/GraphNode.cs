using System.Collections.Generic;

/// <summary>
/// One node of a Graph: its data and the nodes its edges lead to. An edge added twice is listed
/// twice.
/// </summary>
public class GraphNode<T>
{
    private T _data;
    private List<GraphNode<T>> _neighbors = new List<GraphNode<T>>();

    public GraphNode(T data)
    {
        _data = data;
    }

    public T Data
    {
        get { return _data; }
        set { _data = value; }
    }

    public List<GraphNode<T>> Neighbors
    {
        get { return _neighbors; }
    }
}
