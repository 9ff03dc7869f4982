/*
 * Handles this object's trigger touching a dot. In edit mode nothing happens. In free-draw mode a
 * new line vertex is added unless the dot is already the last one. Otherwise the move from the
 * game manager's start dot is checked against its edge table. A valid move is pushed onto
 * _tableAddress, makes the touched dot the new start, uses up that edge in both directions and
 * calls CheckTable. A move with no edge left gives a longer vibration and a different sound.
 */
using UnityEngine;

public class Character : MonoBehaviour
{
    public GameObject _line;
    public LineRenderer _lineTemp;
    public P3_GameManager _gm;

    private void OnTriggerEnter(Collider other)
    {
        int fromID = _gm._startID;
        int toID = other.GetComponent<DotsManager>()._index;
        if(Singleton<P3_GameManager>.Instance._isEditMode)
        {
            return;
        }
        else if (Singleton<P3_GameManager>.Instance._isDrawOnAnyDots)
        {
            // The line's last vertex is the most recently added dot, so touching that same dot
            // again adds nothing.
            int vertex = _line.GetComponent<LineRenderer>().positionCount;
            Vector3 vertexPosition = _line.GetComponent<LineRenderer>().GetPosition(vertex - 1);
            // Only x and y are compared, because stored vertices always get z -0.5 and would not
            // match the dot's own z.
            if (vertexPosition.x != other.transform.position.x || vertexPosition.y != other.transform.position.y)
            {
                _lineTemp.SetPosition(0, other.transform.position);
                _lineTemp.SetPosition(1, other.transform.position);
                _line.GetComponent<DrawLine>().AddLine(new Vector3(other.transform.position.x, other.transform.position.y, -0.5f));
            }
   
        }
        else if (_gm._startID != toID)
        {
            // Each cell counts how many times that edge may still be drawn. A count of 0 means
            // there is no edge or it has been used up.
            if (_gm._table[fromID, toID] > 0)
            {
                Dradetix_SoundManager.instance.MoveableNodeSnd();
                Dradetix_Vibration.Vibrate(7);

                EVVONEX.tableAddress tableTemp = new EVVONEX.tableAddress();
                tableTemp.x = fromID;
                tableTemp.y = toID;
                _gm._tableAddress.Push(tableTemp);

                _gm._startID = toID;
                // The edge is pushed and _startID moves even when _lineTemp does not hold two
                // points. Only the decrement, the new vertex and CheckTable depend on that count.
                if (_lineTemp.positionCount == 2)
                {
                    _lineTemp.SetPosition(0, other.transform.position);
                    _lineTemp.SetPosition(1, other.transform.position);
                    // Both cells are decremented so the edge is used up from either end. For
                    // example, a count of 1 drops to 0 in both [from,to] and [to,from].
                    _gm._table[fromID, toID]--;
                    _gm._table[toID, fromID]--;
                    _line.GetComponent<DrawLine>().AddLine(new Vector3(other.transform.position.x, other.transform.position.y, -0.5f));
                    _gm.CheckTable();
                }
            }
            else if (fromID != toID)
            {
                Dradetix_Vibration.Vibrate(50);
                Dradetix_SoundManager.instance.ImmovableNodeSnd();
            }
        }
    }

    private void OnTriggerExit(Collider other)
    {
        _gm._isOnDot = false;
    }
}
