using UnityEngine;

/// <summary>
/// The stage's base line and its dots. Clearing raises the quit-stage event, which sends every
/// piece of the old board back to the pool or destroys it.
/// </summary>
public class DrawBGLine : MonoBehaviour
{
    public void ClearLine()
    {
        GetComponent<LineRenderer>().positionCount = 0;
        EventManager.SetQuitStage();
    }

    /// <summary>
    /// The index is set while the dot is still inactive, because its label reads the index when
    /// it is enabled. Its drag follows the current edit mode, which the edit-mode event set only
    /// on the dots shown at the time.
    /// </summary>
    public void DrawDot(Vector3 position, int i)
    {
        GameObject dot = Singleton<ObjectPool>.Instance.PopFromPool("Dot", null);
        dot.transform.position = position;
        dot.GetComponent<DotsManager>()._index = i;
        dot.GetComponent<DragObject>().enabled = P3_GameManager.instance._isEditMode;
        dot.SetActive(true);
    }

    public void DrawBaseLine(Vector3[] points)
    {
        LineRenderer line = GetComponent<LineRenderer>();
        line.positionCount = points.Length;
        for (int i = 0; i < points.Length; i++)
        {
            line.SetPosition(i, points[i]);
        }
    }
}
