/*
 * Plays the result star sound 0.3 seconds after the component is enabled.
 */
using UnityEngine;

public class SoundDelay : MonoBehaviour {

    public float _time;
    void OnEnable() {
        Invoke("PlayMusic", 0.3f);
    }

    void PlayMusic() {
        Dradetix_SoundManager.instance.ResultStarSnd();
    }
    

}
