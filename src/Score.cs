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
        Assert(score);
        _score += score;

        // Only the upper bound is enforced, so the total never exceeds 999999, but negative
        // amounts can take it below zero.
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

    bool Assert(int score)
    {
        if (_max <= score && score <= _max)
        { return true; }

        return false;
    }
}
