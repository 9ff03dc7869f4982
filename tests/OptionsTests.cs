/*
 * Checks the options window: the sound and vibration toggles are written to PlayerPrefs and
 * honoured on a later start or move. It also checks that the language dropdown relabels the scene
 * and that F1 cycles the stored language. Input goes through TestGame.Run on the shared scene.
 * Each test restores toggles or language in finally, so later tests see sound, effects and
 * vibration on and language 1.
 */
using System.Linq;
using EVVONEX;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class OptionsTests
{
    [Fact]
    public void SoundTogglesAreStoredAndSilenceTheNextStart()
    {
        TestGame.NewPlayer();
        try
        {
            TestGame.Run("click OptionBtn");
            Assert.Equal("Ver " + Application.version, TestGame.Label("VersionText"));
            TestGame.Run("click SoundToggle", "click SoundEffectToggle");
            Assert.Equal(0, PlayerPrefs.GetInt("Sound", 1));
            Assert.Equal(0, PlayerPrefs.GetInt("SoundEffect", 1));
            // Both toggles off are stored as 0, so a fresh manager starts with music and effects
            // disabled and its click plays nothing.
            Assert.Equal((false, false, 0), NextStart());
            PlayerPrefs.DeleteKey("Sound");
            PlayerPrefs.DeleteKey("SoundEffect");
            // With the keys gone, the new manager starts with both on and plays its click once.
            Assert.Equal((true, true, 1), NextStart());
        }
        finally
        {
            TogglesOn();
        }
    }

    [Fact]
    public void VibrationOffStopsTheVibrator()
    {
        try
        {
            Assert.Equal(0, Vibrations(false));
            Assert.Equal(0, PlayerPrefs.GetInt("Vibrate", 1));
            Assert.Equal(1, Vibrations(true));
            Assert.Contains("vibrate(7)", AndroidJavaObject.Calls);
        }
        finally
        {
            TogglesOn();
        }
    }

    [Fact]
    public void ChoosingALanguageRelabelsEveryActiveLabel()
    {
        TestGame.NewPlayer();
        try
        {
            TestGame.Run("click OptionBtn", "pick LanguageDropdown 0");
            Assert.Equal(0, BF_App.Instance.LoadLanguage());
            Assert.Equal("플레이", TestGame.Label("PlayBtnLabel"));
            foreach (LocalData data in Object.FindObjectsOfType<LocalString>().SelectMany(local => local.locasDatas))
            {
                Assert.Equal(BF_Table.Instance.GetTblStringCommon(data._stringID).language[0].str, data._text.text);
            }
        }
        finally
        {
            BF_App.Instance.SaveLanguage(1);
            // Relabels the scene after language 1 is stored back.
            EventManager.SetChangeLanguage();
        }
    }

    [Fact]
    public void F1CyclesTheStoredLanguage()
    {
        TestGame.NewPlayer();
        try
        {
            BF_App.Instance.SaveLanguage(0);
            int[] stored = Enumerable.Range(0, 4).Select(i =>
            {
                TestGame.Run("key F1");
                return BF_App.Instance.LoadLanguage();
            }).ToArray();
            // Starting from 0, each F1 press moves the stored language on by one, and 2 wraps to
            // 0.
            Assert.Equal(new[] { 1, 2, 0, 1 }, stored);
        }
        finally
        {
            BF_App.Instance.SaveLanguage(1);
        }
    }

    // Sets the vibration toggle, then counts the vibrations of one move on stage 1 (one on).
    static int Vibrations(bool on)
    {
        TestGame.NewPlayer();
        TestGame.Run("click OptionBtn");
        // Clicks only when the toggle differs, since a click flips it.
        if (GameObject.Find("VibrateToggle").GetComponent<Toggle>().isOn != on)
        {
            TestGame.Run("click VibrateToggle");
        }
        TestGame.OpenStage(0, 0);
        // Cleared after the stage opens, so only the move's vibrations are counted.
        AndroidJavaObject.Calls.Clear();
        // The first two path points make one move.
        TestGame.Draw(TestGame.Path(0, 0).Take(2).ToArray());
        return AndroidJavaObject.Calls.Count(call => call.StartsWith("vibrate("));
    }

    // A sound manager started as at the next start: (music on, effects on, effect sounds played).
    static (bool, bool, int) NextStart()
    {
        GameObject go = new GameObject("NextStart");
        Dradetix_SoundManager sound = go.AddComponent<Dradetix_SoundManager>();
        sound._BGM = new GameObject("NextBGM").AddComponent<AudioSource>();
        sound._SoundEffect = new GameObject("NextEffect").AddComponent<AudioSource>();
        sound._clickAudioClip = new AudioClip();
        // Gives the new manager time to run its start-up before the click.
        TestGame.Run("wait 0.05");
        sound.ClickSnd();
        // The shared instance is pointed back at the scene's manager, since the new one may have
        // taken it over.
        Dradetix_SoundManager.instance = GameScene.Sound;
        Object.Destroy(go);
        Object.Destroy(sound._BGM.gameObject);
        Object.Destroy(sound._SoundEffect.gameObject);
        return (sound._BGM.enabled, sound._SoundEffect.enabled, sound._SoundEffect.played.Count);
    }

    static void TogglesOn()
    {
        Dradetix_Option option = GameScene.OptionWnd.GetComponent<Dradetix_Option>();
        foreach (GameObject row in new[] { option.Sound, option.SoundEffect, option.Vibrate })
        {
            // Passing true lets GetComponentInChildren find the toggle while the options window is
            // inactive.
            row.GetComponentInChildren<Toggle>(true).isOn = true;
        }
    }
}
