using UnityEngine;

/// <summary>
/// The mark on a two-way edge. Hiding only turns its line off, so the mark stays enabled and
/// still destroys itself when the stage is quit.
/// </summary>
public class TwoWayManager : MonoBehaviour
{
    public int _id;

    private void OnEnable()
    {
        EventManager.OnQuitStage += ClearQuit;
    }

    private void OnDisable()
    {
        EventManager.OnQuitStage -= ClearQuit;
    }

    public void DrawLine(Vector3 start, Vector3 end)
    {
        LineRenderer line = GetComponent<LineRenderer>();
        line.positionCount = 2;
        line.SetPosition(0, start);
        line.SetPosition(1, end);
    }

    /// <summary>
    /// n is how many times the edge may still be crossed; the mark shows while it is above zero.
    /// </summary>
    public void SetVisible(int n)
    {
        GetComponent<LineRenderer>().enabled = n > 0;
    }

    void ClearQuit()
    {
        Destroy(gameObject);
    }
}
