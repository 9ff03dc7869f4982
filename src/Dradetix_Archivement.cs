/*
 * Holds inspector-set UI references for one achievement row's icon, texts and progress.
 */
using UnityEngine;
using UnityEngine.UI;

public class Dradetix_Archivement : MonoBehaviour {

    public Image Icon;
    public Text Title;
    public Text Desc;
    public Image ProgressGage;
}
