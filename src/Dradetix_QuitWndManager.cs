using UnityEngine;

/// <summary>
/// The back key closes this window and turns off the polling until the object is enabled again.
/// </summary>
public class Dradetix_QuitWndManager : MonoBehaviour {
    // Use this for initialization
    void Start () {
    
    }
	
	// Update is called once per frame
	void Update ()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            transform.gameObject.SetActive(false);
            enabled = false;
        }
    }
}
