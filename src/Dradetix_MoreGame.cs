/*
 * Registers a click listener on btnMoregame at Start; each click passes AOS_URL to
 * Application.OpenURL.
 */
using UnityEngine;
using UnityEngine.UI;

public class Dradetix_MoreGame : MonoBehaviour {
    
    public Button btnMoregame;

    public string IOS_URL = string.Empty;
    public string AOS_URL = string.Empty;

    // Use this for initialization
    void Start () {
        btnMoregame.onClick.AddListener(OnClicked);
    }
	
    void OnClicked()
    {
        Application.OpenURL(AOS_URL);
    }
}
