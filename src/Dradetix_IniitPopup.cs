/*
 * On Awake it hides its object and stretches its RectTransform to fill the parent with zero
 * offsets.
 */
using UnityEngine;

public class Dradetix_IniitPopup : MonoBehaviour {
    void Awake()
    {
        transform.gameObject.SetActive(false);
        RectTransform rt = transform.GetComponent<RectTransform>();
        rt.anchorMax = new Vector2(1, 1);
        rt.anchorMin = new Vector2(0, 0);
        rt.offsetMax = new Vector2(0, 0);
        rt.offsetMin = new Vector2(0, 0);
    }
}
