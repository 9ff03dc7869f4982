/*
 * A button click bound at Start opens AOS_URL and hides this popup, while ClosePop only hides it.
 */
using UnityEngine;
using UnityEngine.UI;

public class Dradetix_Update : MonoBehaviour {
    
    public Button btnMoregame;

    public string IOS_URL = string.Empty;
    public string AOS_URL = string.Empty;

    // Use this for initialization
    void Start () {
        btnMoregame.onClick.AddListener(OkClicked);
    }
	
    void OkClicked()
    {
        Application.OpenURL(AOS_URL);
        this.gameObject.SetActive(false);
    }

    public void ClosePop()
    {
        this.gameObject.SetActive(false);
    }
}
