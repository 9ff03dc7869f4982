using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Level editor: while enabled (edit mode), dragging the dot moves it, writes the move back to the
/// board and carries the base line's points that stand on the dot along.
/// </summary>
public class DragObject : MonoBehaviour
{
    // The last step sent by EventManager.SetSnapValue; shared by every dot, since it may be sent
    // while the dots are disabled or in the pool.
    static int _snapValue;

    private bool _isDragging;

    // The base line's points that stood on the dot when the drag began. Kept by index, so passing
    // over another dot does not pick up that dot's points.
    private List<int> _linePoints = new List<int>();

    void Awake()
    {
        EventManager.OnSnapValue -= SetSnapValue;
        EventManager.OnSnapValue += SetSnapValue;
    }

    static void SetSnapValue(int value)
    {
        _snapValue = value;
    }

    void OnDisable()
    {
        _isDragging = false;
    }

    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            RaycastHit hit;
            if (Physics.Raycast(ray, out hit, 100.0f, 1 << LayerMask.NameToLayer("Dot"))
                && hit.collider.gameObject == gameObject)
            {
                _isDragging = true;
                FindLinePoints();
            }
        }

        if (_isDragging && Input.GetMouseButton(0))
        {
            Drag();
        }

        if (Input.GetMouseButtonUp(0))
        {
            _isDragging = false;
        }
    }

    void FindLinePoints()
    {
        LineRenderer line = P3_GameManager.instance._lineBg.GetComponent<LineRenderer>();
        Vector3 position = P3_GameManager.instance.GetVectorUnique(GetComponent<DotsManager>()._index);

        _linePoints.Clear();
        for (int i = 0; i < line.positionCount; i++)
        {
            Vector3 point = line.GetPosition(i);
            if (point.x == position.x && point.y == position.y)
            {
                _linePoints.Add(i);
            }
        }
    }

    void Drag()
    {
        // The camera's negated z as depth puts the pointer on the z = 0 plane of the dots.
        Vector3 screen = new Vector3(Input.mousePosition.x, Input.mousePosition.y, -Camera.main.transform.position.z);
        Vector3 world = Camera.main.ScreenToWorldPoint(screen);
        Vector3 position = new Vector3(world.x, world.y, transform.position.z);

        if (P3_GameManager.instance._isSnap && _snapValue > 0)
        {
            position.x = Mathf.Round(position.x / _snapValue) * _snapValue;
            position.y = Mathf.Round(position.y / _snapValue) * _snapValue;
        }

        transform.position = position;

        int index = GetComponent<DotsManager>()._index;
        Vector3 node = P3_GameManager.instance.GetVectorUnique(index);
        P3_GameManager.instance.SetVectorUnique(index, new Vector3(position.x, position.y, node.z));

        LineRenderer line = P3_GameManager.instance._lineBg.GetComponent<LineRenderer>();
        for (int i = 0; i < _linePoints.Count; i++)
        {
            Vector3 point = line.GetPosition(_linePoints[i]);
            line.SetPosition(_linePoints[i], new Vector3(position.x, position.y, point.z));
        }
    }
}
