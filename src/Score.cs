using UnityEngine;

public class Score
{
    int _score = 0;
    int _min = 0;
    int _max = 1000;
    int _scoreMax = 999999;

    public Score()
    { }

    public void Add(int score)
    {
        // An amount outside _min to _max is not added, and the total never exceeds 999999.
        if (IsInRange(score) == false)
        {
            return;
        }
        _score += score;

        Clamp();
    }

    public void Clear()
    {
        _score = 0;
    }

    void Clamp()
    {
        _score = Mathf.Min(_score, _scoreMax);
    }

    bool IsInRange(int score)
    {
        if (_min <= score && score <= _max)
        { return true; }

        return false;
    }
}
