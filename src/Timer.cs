/*
 * Counts elapsed time toward a limit. Update adds each delta but caps the total at the limit,
 * IsTimeOut reports when the limit is reached, and Reset starts again from zero.
 */
using UnityEngine;

public class Timer
{
    float _elapsedTime;
    float _limitTime;

    public Timer(float limitTime)
    {
        _elapsedTime = 0;
        _limitTime = limitTime;
    }

    public void Update(float deltaTime)
    {
        // Capping at the limit keeps the time from growing past it. With a limit of 2, deltas
        // totalling 2.3 store exactly 2.
        _elapsedTime = Mathf.Min(_elapsedTime + deltaTime, _limitTime);
    }

    public bool IsTimeOut
    {
        get
        {
            return (_elapsedTime >= _limitTime);
        }
    }

    public void Reset()
    {
        _elapsedTime = 0;
    }
}
