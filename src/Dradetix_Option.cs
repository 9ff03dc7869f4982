/*
 * Runs the options screen. Awake wires the toggles found under Sound, SoundEffect and Vibrate to
 * setters that write 1 or 0 to PlayerPrefs keys of the same names. It then sets each toggle from
 * its key, treating a missing key as on. The language dropdown is set from the saved language on
 * Awake and on every enable, and each LanguageSet saves it and raises the language-change event.
 */
using UnityEngine;
using UnityEngine.UI;
using I2.Loc;

public class Dradetix_Option : MonoBehaviour {
    [Header ("Audio Sources")]
    public GameObject Sound;
    public GameObject SoundEffect;
    public GameObject Vibrate;

    public Dropdown _language;

    public Text _version;

    // Use this for initialization
    void Awake () {
        // Listeners are added before isOn is assigned below, so any toggle whose state changes
        // there runs its setter and rewrites the same value; turning vibrate on that way also
        // vibrates once.
        Sound.GetComponentInChildren<Toggle>().onValueChanged.AddListener(SetSound);
        SoundEffect.GetComponentInChildren<Toggle>().onValueChanged.AddListener(SetSoundEffect);
        Vibrate.GetComponentInChildren<Toggle>().onValueChanged.AddListener(SetVibrate);

        int isSound = PlayerPrefs.HasKey("Sound") ? PlayerPrefs.GetInt("Sound"): 1;
        int isSoundEffect = PlayerPrefs.HasKey("SoundEffect") ? PlayerPrefs.GetInt("SoundEffect") : 1;
        int isVibrate = PlayerPrefs.HasKey("Vibrate") ? PlayerPrefs.GetInt("Vibrate") : 1;
        
        Sound.GetComponentInChildren<Toggle>().isOn = (isSound == 1);
        SoundEffect.GetComponentInChildren<Toggle>().isOn = (isSoundEffect == 1);
        Vibrate.GetComponentInChildren<Toggle>().isOn = (isVibrate == 1);

        int lang = EVVONEX.BF_App.Instance.LoadLanguage();
        LanguageSet(lang);
        _version.text = "Ver " + Application.version;
    }

    void OnEnable()
    {
        // On the first enable this runs right after Awake, so the language is set, saved and
        // announced twice.
        LanguageSet(EVVONEX.BF_App.Instance.LoadLanguage());
    }

    public void LanguageSet(int lang)
    {
        // The dropdown index is used directly as the language number that gets saved.
        _language.value = lang;
        EVVONEX.BF_App.Instance.SaveLanguage(lang);
        EventManager.SetChangeLanguage();
    }
    public void SetSound(bool on)
    {
        PlayerPrefs.SetInt("Sound", on ? 1 : 0);
    }
    public void SetSoundEffect(bool on)
    {
        PlayerPrefs.SetInt("SoundEffect", on ? 1 : 0);
    }
    public void SetVibrate(bool on)
    {
        PlayerPrefs.SetInt("Vibrate", on ? 1 : 0);
        if (on)
        {
            // A 15 ms pulse as feedback. Dradetix_Vibration reads the key just written, so the
            // pref already reads 1 here.
            Dradetix_Vibration.Vibrate(15);
        }
    }
}
