using UnityEngine;

/// <summary>
/// A numbered hint marker. Its pool is its own name ("Hint" and the dot's index), so the marker of
/// a dot the path passes twice is found again and shows both steps.
/// </summary>
public class Hint_manager : MonoBehaviour
{
    public string _index;
    public TextMesh _text;

    private void OnEnable()
    {
        _text.text = _index;
        EventManager.OnQuitStage += ClearQuit;
    }

    private void OnDisable()
    {
        EventManager.OnQuitStage -= ClearQuit;
    }

    void ClearQuit()
    {
        Singleton<ObjectPool>.Instance.PushToPool(gameObject.name, gameObject);
    }
}
