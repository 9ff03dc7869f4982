using UnityEngine;

public class Timer
{
    float _elapedTime;
    float _limiTime;

    public Timer(float limitTime)
    {
        _elapedTime = 0;
        _limiTime = limitTime;
    }

    public void Update(float deltaTime)
    {
        // Elapsed time is held at the limit, so IsTimeOut stays true until Reset. A limit of zero
        // or less counts as timed out at once.
        _elapedTime = Mathf.Min(_elapedTime + deltaTime, _limiTime);
    }

    public bool IsTimeOut
    {
        get
        {
            return (_elapedTime >= _limiTime);
        }
    }

    public void Reset()
    {
        _elapedTime = 0;
    }
}
