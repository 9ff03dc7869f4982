/*
 * Exercises the game's service features through the TestGame driver: the version check against a
 * local HTTP server, the store and share buttons, the cheat panel, vibration, country code, fades
 * and popup stacking. Each test starts from a fresh player with TestGame.NewPlayer, drives the UI
 * with scripted commands passed to TestGame.Run, and reads back player fields, labels, the "show"
 * dump, or recorded platform calls such as AndroidJavaObject.Calls and Host.OpenedUrls. Global
 * state a test changes, such as internet reachability or saved player data, is put back in finally
 * blocks so later tests see the defaults.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Dradetix;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ServicesTests
{
    /// <summary>
    /// Serve replaces {0} with the listener's own address, so each answer is an address and a
    /// version joined by '$'. The rows expect the popup only for version 9.0.0. It stays closed for
    /// 1.0.0 or 0.9.9, for a body without the address, when nothing listens, or when the device is
    /// offline.
    /// </summary>
    [Theory]
    [InlineData("{0}$9.0.0", true, true)]
    [InlineData("{0}$1.0.0", true, false)]
    [InlineData("{0}$0.9.9", true, false)]
    [InlineData("no address$9.0.0", true, false)]
    [InlineData(null, true, false)]
    [InlineData("{0}$9.0.0", false, false)]
    public void VersionCheckOpensTheUpdatePopupOnlyForANewerVersion(string answer, bool online, bool opens)
    {
        TestGame.NewPlayer();
        HttpListener server = new HttpListener();
        string url = Serve(server, answer, out Task served);
        Application.internetReachability = online ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable;
        GameObject go = new GameObject("VersionCheck");
        try
        {
            Dradetix_CheckVersion check = go.AddComponent<Dradetix_CheckVersion>();
            check._url = url;
            check._updatePop = GameScene.UpdatePop;
            TestGame.Run("wait 0.1");
            Assert.Equal(opens, TestGame.IsOpen(GameScene.UpdatePop));
            // A request is expected only when online and something listens. Otherwise served never
            // completes, because it is either Task.Delay(-1) or a GetContext that no one calls, so
            // Wait(0) returns false at once.
            bool requested = online && answer != null;
            Assert.Equal(requested, served.Wait(requested ? 2000 : 0));
            if (opens)
            {
                // The OK button must open the store page built from StoreUrl plus the app
                // identifier, then close the popup.
                TestGame.Run("click UpdateOkBtn");
                Assert.Equal(GameScene.StoreUrl + Application.identifier, Host.OpenedUrls.Last());
                Assert.False(TestGame.IsOpen(GameScene.UpdatePop));
            }
        }
        finally
        {
            // Reachability goes back to the LAN value the other tests assume, and closing the
            // listener releases its port.
            Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
            UnityEngine.Object.Destroy(go);
            server.Close();
        }
    }

    [Fact]
    public void MoreGamesOpensTheStore()
    {
        TestGame.NewPlayer();
        GameScene.Popup.ShowSub(GameScene.MoreGamesPop);
        TestGame.Run("click MoreGamesBtn");
        // The "show" dump lists opened URLs on an "opened: " line. The store URL is escaped
        // because it contains regex characters such as dots.
        Assert.Matches("\nopened: .* " + Regex.Escape(GameScene.StoreUrl + Application.identifier) + "\n", TestGame.Run("show"));
    }

    [Fact]
    public void ShareWritesOneScreenshotAndSharesTheStoreLink()
    {
        TestGame.NewPlayer();
        // The lambda re-lists the PNG files in the data directory on every call, so it reflects
        // files written since.
        Func<string[]> shots = () => Directory.GetFiles(TestGame.DataDir, "*.png");
        Array.ForEach(shots(), File.Delete);
        AndroidJavaObject.Calls.Clear();
        // Two clicks 0.5 s apart must yield one screenshot and one startActivity call, so the
        // second click is ignored. A click after more than a second, below, shares again and
        // brings the total to two.
        TestGame.Run("click ShareBtn", "wait 0.5", "click ShareBtn", "wait 1");
        string shot = Assert.Single(shots());
        // The screenshot's file name is its capture time in yyyy-MM-dd-HHmmss, which must fall
        // within the last 30 seconds.
        DateTime taken = DateTime.ParseExact(Path.GetFileNameWithoutExtension(shot), "yyyy-MM-dd-HHmmss", CultureInfo.InvariantCulture);
        Assert.InRange((DateTime.Now - taken).TotalSeconds, 0, 30);
        Assert.Contains("\nshared: Download: " + Settings.instance.GetStoreLink() + "\n", TestGame.Run("show"));
        Assert.Single(AndroidJavaObject.Calls, call => call.StartsWith("startActivity("));
        TestGame.Run("click ShareBtn", "wait 1.1");
        Assert.Equal(2, AndroidJavaObject.Calls.Count(call => call.StartsWith("startActivity(")));
        Array.ForEach(shots(), File.Delete);
    }

    [Fact]
    public void CheatPanelSetsHintsLevelsAndItems()
    {
        TestGame.NewPlayer();
        // The saved local data is kept and written back in finally, so the cheats' changes do not
        // reach later tests.
        string saved = PlayerPrefs.GetString("KEY_PLAYER_LOCAL_DATA");
        try
        {
            TestGame.Run("click CheatBtn", "wait 0.1");
            Assert.Equal(TestGame.Player._daily_Reward_remain_time.ToString(), TestGame.Label("CheatRemainingTime"));
            // A new player has 3 hints. Typing 5 and applying gives 3 + 5 = 8, and the test item
            // then adds 3 more for 11.
            TestGame.Run("type CheatHintInput 5", "click CheatHintBtn");
            Assert.Equal(8, TestGame.Player._hintsNum);
            Assert.Equal("8", TestGame.Label("HintNumText"));
            TestGame.Run("click CheatItemTestBtn");
            Assert.Equal(11, TestGame.Player._hintsNum);
            int keyboards = TouchScreenKeyboard.opened.Count;
            TestGame.Run("click CheatKeyboardBtn");
            Assert.Equal(keyboards + 1, TouchScreenKeyboard.opened.Count);
            // Level 3 with stage 7 must remove LevelBtn3's lock and show "7 / " on its stage
            // label.
            TestGame.Run("type CheatLevelInput 3", "type CheatStageInput 7", "click CheatUnlockBtn", "click PlayBtn");
            Assert.Null(GameObject.Find("LevelBtn3Lock"));
            Assert.StartsWith("7 / ", TestGame.Label("LevelBtn3Stage"));
        }
        finally
        {
            PlayerPrefs.SetString("KEY_PLAYER_LOCAL_DATA", saved);
        }
    }

    /// <summary>
    /// Inputs are clamped. Level "0" maps to index 0 and stage -5 to 0 stages. Level "12" maps to
    /// index 9, the last of ten levels, and stage 60 to 50.
    /// </summary>
    [Theory]
    [InlineData("0", "-5", 0, 0)]
    [InlineData("12", "60", 9, 50)]
    public void CheatUnlockClampsLevelAndStage(string level, string stage, int index, int stages)
    {
        TestGame.NewPlayer();
        TestGame.Run("click CheatBtn", "type CheatLevelInput " + level, "type CheatStageInput " + stage, "click CheatUnlockBtn");
        Assert.Equal(stages, TestGame.Player._levelInfo[index].unLockedStageNum);
        Assert.False(TestGame.Player._levelInfo[index].islock);
    }

    [Fact]
    public void CheatRefusesAnEmptyField()
    {
        TestGame.NewPlayer();
        int logs = Host.Logs.Count;
        // An empty hint field and an empty level field each log one FormatException and change
        // nothing. Hints stay at 3 and every level keeps 0 unlocked stages.
        TestGame.Run("click CheatBtn", "type CheatHintInput", "click CheatHintBtn", "type CheatLevelInput", "type CheatStageInput 4", "click CheatUnlockBtn");
        Assert.Equal(3, TestGame.Player._hintsNum);
        Assert.All(TestGame.Player._levelInfo, info => Assert.Equal(0, info.unLockedStageNum));
        Assert.Equal(2, Host.Logs.Skip(logs).Count(line => line.Contains("FormatException")));
    }

    [Fact]
    public void VibrationCallsTheVibrator()
    {
        // Starts with no stored "Vibrate" setting before recording the calls.
        PlayerPrefs.DeleteKey("Vibrate");
        AndroidJavaObject.Calls.Clear();
        Dradetix_Vibration.Vibrate();
        Dradetix_Vibration.Vibrate(20);
        Dradetix_Vibration.Vibrate(new long[] { 100, 200 }, 1);
        Dradetix_Vibration.Cancel();
        // Only vibrate and cancel calls are compared, in order, with their arguments as the fake
        // formats them.
        Assert.Equal(new[] { "vibrate()", "vibrate(20)", "vibrate([100, 200], 1)", "cancel()" }, AndroidJavaObject.Calls.Where(call => call.StartsWith("vibrate(") || call == "cancel()"));
    }

    [Fact]
    public void CountryCodeFallsBackToTheMachineRegionOnlyWithOsDeep()
    {
        // Without the flag the code returns "kr". With true it returns the machine's region code
        // in lower case.
        Assert.Equal("kr", BF_DeviceLocale.GetCountryCode());
        Assert.Equal(RegionInfo.CurrentRegion.TwoLetterISORegionName.ToLowerInvariant(), BF_DeviceLocale.GetCountryCode(true));
    }

    [Theory]
    [InlineData(FadeType.In)]
    [InlineData(FadeType.Out)]
    [InlineData(FadeType.OutIn)]
    public void FadeShowsTheOverlayThenHidesIt(FadeType type)
    {
        TestGame.NewPlayer();
        Image overlay = Dradetix_Fade.instance._img;
        // For every fade type, a 0.5 s fade has its overlay active and partly transparent at 0.25
        // s. After a further 2.5 s the overlay must be hidden.
        Dradetix_Fade.Fade(new Color32(0, 0, 0, 255), 0.5f, type);
        TestGame.Run("wait 0.25");
        Assert.True(overlay.gameObject.activeSelf);
        Assert.InRange(overlay.color.a, 0.05f, 0.95f);
        TestGame.Run("wait 2.5");
        Assert.False(overlay.gameObject.activeSelf);
    }

    [Fact]
    public void PopupKeepsOneWindowOpen()
    {
        TestGame.NewPlayer();
        // Opening the cheat window from the options window leaves only CheatWnd listed, so a new
        // popup replaces the one before it.
        TestGame.Run("click OptionBtn", "click CheatBtn");
        Assert.Contains("\npopups: CheatWnd\n", TestGame.Run("show"));
        Assert.True(Dradetix_Popup.IsShow);
        TestGame.Run("click CheatCloseBtn");
        Assert.Contains("\npopups:\n", TestGame.Run("show"));
        Assert.False(Dradetix_Popup.IsShow);
    }

    // A free local address answering once with answer ({0}: the address); null: nothing listens.
    static string Serve(HttpListener server, string answer, out Task served)
    {
        // Binding port 0 lets the OS pick a free port. It is read and released at once so the
        // HttpListener can take it.
        TcpListener port = new TcpListener(IPAddress.Loopback, 0);
        port.Start();
        string url = "http://127.0.0.1:" + ((IPEndPoint)port.LocalEndpoint).Port + "/";
        port.Stop();
        // A delay of -1 never completes. It stays the result when answer is null and no listener
        // is started.
        served = Task.Delay(-1);
        if (answer != null)
        {
            server.Prefixes.Add(url);
            server.Start();
            served = Task.Run(() =>
            {
                // GetContext blocks until the single request arrives. Only that one request is
                // answered.
                HttpListenerContext context = server.GetContext();
                context.Response.OutputStream.Write(Encoding.UTF8.GetBytes(string.Format(answer, url)));
                context.Response.Close();
            });
        }
        return url;
    }
}
