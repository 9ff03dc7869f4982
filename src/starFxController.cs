using UnityEngine;

/// <summary>
/// The result's star effect.
/// </summary>
public class starFxController : MonoBehaviour
{
    public ParticleSystem[] _stars;

    public void Reset()
    {
        for (int i = 0; i < _stars.Length; i++)
        {
            _stars[i].Stop();
            _stars[i].Play();
        }
    }
}
