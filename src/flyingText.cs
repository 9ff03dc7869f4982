/*
 * Shows one pooled text mesh. OnEnable copies the message, colour and size into it, so they must
 * be set before the object is enabled. After lifeTime seconds the object returns itself to the
 * object pool under poolItemName.
 */
using UnityEngine;

public class flyingText : MonoBehaviour
{
    public TextMesh _textMesh;
    public Color32 _color;
    public Vector3 _position;
    public string _msg;
    public float _elapsedTime;
    bool _isInitialized = false;

    public string poolItemName = "flyingText";
    public float lifeTime = 1.0f;
    public int _size = 32;

    private void OnEnable()
    {
        OnFlyText();
    }

    void OnFlyText()
    {
        _textMesh.text = _msg;
        _textMesh.color = _color;
        _textMesh.fontSize = _size;
    }

    private void Update()
    {
        if (GetTimer() > lifeTime)
        {
            SetTimer();
            Singleton<ObjectPool>.Instance.PushToPool(poolItemName, gameObject);
        }

    }

    float GetTimer()
    {
        // Adds this frame's delta before the comparison. The reset before pooling makes the next
        // use count from zero again.
        return _elapsedTime += Time.deltaTime;
    }

    void SetTimer()
    {
        _elapsedTime = 0.0f;
    }
}
