using UnityEngine;

/// <summary>
/// Help popup: shows page _index only. P3_GameManager sets _index before it shows the popup.
/// </summary>
public class P3_HelpManager : MonoBehaviour
{
    public int _index;
    public GameObject[] _pages;

    void OnEnable()
    {
        for (int i = 0; i < _pages.Length; i++)
        {
            _pages[i].SetActive(i == _index);
        }
    }
}
