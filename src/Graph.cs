using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Directed multigraph. Nodes keep their insertion order in _nodeList, and a node's index there is
/// the index GetLink, GetMatchNum and the game manager's table use.
/// </summary>
public class Graph<T>
{
    public List<GraphNode<T>> _nodeList = new List<GraphNode<T>>();

    public GraphNode<T> AddNode(T data)
    {
        GraphNode<T> node = new GraphNode<T>(data);
        _nodeList.Add(node);
        return node;
    }

    /// <summary>
    /// Adds one edge from `from` to `to`. Adding the same pair again adds another edge. The
    /// callers always pass true and 0, so the last two arguments change nothing.
    /// </summary>
    public void AddEdge(GraphNode<T> from, GraphNode<T> to, bool isDirected, int weight)
    {
        from.Neighbors.Add(to);
    }

    public void Reset()
    {
        _nodeList.Clear();
    }

    public bool IsOnList(T data)
    {
        return GetMatchNum(data) >= 0;
    }

    /// <summary>
    /// Index of the first node whose data equals data, or -1 when there is none.
    /// </summary>
    public int GetMatchNum(T data)
    {
        EqualityComparer<T> comparer = EqualityComparer<T>.Default;
        for (int i = 0; i < _nodeList.Count; i++)
        {
            if (comparer.Equals(_nodeList[i].Data, data))
            {
                return i;
            }
        }
        return -1;
    }

    public int GetNodeNum()
    {
        return _nodeList.Count;
    }

    public GraphNode<T> GetNodeVec(int index)
    {
        return _nodeList[index];
    }

    /// <summary>
    /// Indices of the nodes node `index` has edges to, each once, in the order they were first
    /// linked.
    /// </summary>
    public int[] GetLink(int index)
    {
        List<int> links = new List<int>();
        foreach (GraphNode<T> neighbor in _nodeList[index].Neighbors)
        {
            int n = _nodeList.IndexOf(neighbor);
            if (!links.Contains(n))
            {
                links.Add(n);
            }
        }
        return links.ToArray();
    }

    public void DebugLink(int index)
    {
        Debug.Log("Link " + index + " : " + string.Join(", ", GetLink(index)));
    }

    /// <summary>
    /// Writes into the game manager's _table, which must already be allocated node count by node
    /// count, how many edges run from node i to node j.
    /// </summary>
    public void MakeTable()
    {
        int[,] table = P3_GameManager.instance._table;
        int count = _nodeList.Count;

        for (int i = 0; i < count; i++)
        {
            for (int j = 0; j < count; j++)
            {
                table[i, j] = 0;
            }
            foreach (GraphNode<T> neighbor in _nodeList[i].Neighbors)
            {
                table[i, _nodeList.IndexOf(neighbor)]++;
            }
        }
    }
}
