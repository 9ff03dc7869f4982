using UnityEngine;

/// <summary>
/// The player's path.
/// </summary>
public class DrawLine : MonoBehaviour
{
    public void AddLine(Vector3 point)
    {
        LineRenderer line = GetComponent<LineRenderer>();
        int count = line.positionCount;
        line.positionCount = count + 1;
        line.SetPosition(count, point);
    }

    /// <summary>
    /// Puts the click effect on the last point, keeping the line's depth, or hides it when the line
    /// is empty.
    /// </summary>
    public void EffectAtLastDot()
    {
        LineRenderer line = GetComponent<LineRenderer>();
        GameObject effect = P3_GameManager.instance._clickEft.gameObject;
        int count = line.positionCount;

        if (count == 0)
        {
            effect.SetActive(false);
            return;
        }

        effect.transform.position = line.GetPosition(count - 1);
        effect.SetActive(true);
    }
}
