/*
 * Holds the background music source and plays UI sound effects through a second AudioSource. Start
 * enables each source from the Sound or SoundEffect pref, with a missing key counting as on. Every
 * play method checks _SoundEffect.enabled, so a disabled effects source stays silent.
 */
using UnityEngine;

public class Dradetix_SoundManager : MonoBehaviour {
    [Header ("Audio Sources")]
    public AudioSource _BGM;
    public AudioSource _SoundEffect;

    [Header("Audio Clip")]
    public AudioClip _clickAudioClip;
    public AudioClip _menuClickAudioClip;
    public AudioClip _movableAudioClip;
    public AudioClip _imMovableAudioClip;
    public AudioClip _sucessAudioClip;
    public AudioClip _sucessPopUpAudioClip;
    public AudioClip _hintAudioClip;
    public AudioClip _resultStarAudioClip;

    public static Dradetix_SoundManager instance;

    void Awake()
    {
        instance = this;
    }

    // Use this for initialization
    void Start () {
        if (null != _BGM)
        {
            int isSound = PlayerPrefs.HasKey("Sound") ? PlayerPrefs.GetInt("Sound") : 1;
            // Any positive stored value counts as on. Disabling the component stops the music, and
            // a later change to the pref is applied only on the next Start.
            _BGM.enabled = isSound > 0;
        }

        if (null != _SoundEffect)
        {
            int isSoundEffect = PlayerPrefs.HasKey("SoundEffect") ? PlayerPrefs.GetInt("SoundEffect") : 1;
            _SoundEffect.enabled = isSoundEffect > 0;
        }
    }

    public void SetSound(bool on)
    {
        // Both setters write the pref only while the effects source is enabled, and neither
        // changes either source's enabled state.
        if (_SoundEffect.enabled)
        {
            PlayerPrefs.SetInt("Sound", on ? 1 : 0);
        }
    }
    public void SetSoundEffect(bool on)
    {
        if (_SoundEffect.enabled)
        {
            PlayerPrefs.SetInt("SoundEffect", on ? 1 : 0);
        }
    }

    public void ClickSnd()
    {
        if (_SoundEffect.enabled)
        {
            // Plays at half volume scale; the hint, move-failure and success clips play at full
            // scale.
            _SoundEffect.PlayOneShot(_clickAudioClip, 0.5f);
        }
    }

    public void ClickMenuSnd()
    {
        if (_SoundEffect.enabled)
        {
            _SoundEffect.PlayOneShot(_menuClickAudioClip, 0.5f);
        }
    }

    public void MoveableNodeSnd()
    {
        if (_SoundEffect.enabled)
        {
            _SoundEffect.PlayOneShot(_movableAudioClip, 0.5f);
        }
    }

    public void ImmovableNodeSnd()
    {
        if (_SoundEffect.enabled)
        {
            _SoundEffect.PlayOneShot(_imMovableAudioClip);
        }
    }

    public void SuccessSnd()
    {
        if (_SoundEffect.enabled)
        {
            _SoundEffect.PlayOneShot(_sucessAudioClip);
        }
    }

    public void SuccessPopUpSnd()
    {
        if (_SoundEffect.enabled)
        {
            _SoundEffect.PlayOneShot(_sucessPopUpAudioClip, 0.5f);
        }
    }

    public void HintSnd()
    {
        if (_SoundEffect.enabled)
        {
            _SoundEffect.PlayOneShot(_hintAudioClip);
        }
    }

    public void ResultStarSnd()
    {
        if (_SoundEffect.enabled)
        {
            // A quarter volume scale, the quietest effect here.
            _SoundEffect.PlayOneShot(_resultStarAudioClip, 0.25f);
        }
    }
}
