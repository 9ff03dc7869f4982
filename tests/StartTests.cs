/*
 * Checks start-up and persistence: table loading and a new player's level screen, the choice of
 * language, saving across pause and quit, the cheat reset, and the tab-separated table parser. The
 * table tests write their own files under Resources/TableData, load them through a fresh BF_Table
 * and delete them. The language and culture tests restore the culture and saved language they
 * change.
 */
using System;
using System.Globalization;
using System.IO;
using EVVONEX;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class StartTests
{
    static readonly string LanguageKey = BF_Define.KEY_SETTING_LANGUAGE;

    [Fact]
    public void StartLoadsTablesAndShowsANewPlayersLevels()
    {
        TestGame.NewPlayer();
        TestGame.Run("click PlayBtn");
        Assert.True(BF_Table.Instance.IsTableComplete());
        Assert.Equal("0 / 50", TestGame.Label("LevelBtn1Stage"));
        // Level 1 starts open at 0 of 50 stages, and levels 2 to 10 must all show a lock.
        for (int i = 2; i <= 10; i++)
        {
            Assert.NotNull(GameObject.Find("LevelBtn" + i + "Lock"));
        }
    }

    // 3 stands for no saved language. Home's labels follow the language as soon as the data loads.
    [Theory]
    [InlineData(2, "en-US", 2)]
    [InlineData(3, "ko-KR", 0)]
    [InlineData(3, "es-ES", 2)]
    [InlineData(3, "fr-FR", 1)]
    public void LanguageIsTheSavedOneElseTheDevicesOne(int saved, string device, int expected)
    {
        TestGame.Ensure();
        CultureInfo before = CultureInfo.CurrentUICulture;
        BF_PlayerPrefs.DeleteKey(LanguageKey);
        if (saved != 3)
        {
            BF_PlayerPrefs.SetInt(LanguageKey, saved);
        }
        CultureInfo.CurrentUICulture = new CultureInfo(device);
        // The data manager is marked uninitialised before a second BF_App starts, so that app's
        // start-up chooses the language again.
        BF_DataManager.Instance.bInit = false;
        BF_App app = new GameObject("App2").AddComponent<BF_App>();
        TestGame.Run("wait 0");
        CultureInfo.CurrentUICulture = before;
        int stored = BF_PlayerPrefs.GetInt(LanguageKey, 3);
        string play = TestGame.Label("PlayBtnLabel");
        UnityEngine.Object.Destroy(app.gameObject);
        // Language 1 is saved and the change is broadcast so Home's labels are redrawn before the
        // next test.
        BF_PlayerPrefs.SetInt(LanguageKey, 1);
        EventManager.SetChangeLanguage();
        TestGame.Run("wait 0");
        Assert.Equal(expected, app.language);
        Assert.Equal(expected, stored);
        // The play label must be common string 1 in the chosen language.
        Assert.Equal(BF_Table.Instance.GetTblStringCommon(1).language[expected].str, play);
    }

    [Fact]
    public void ProgressSurvivesARestart()
    {
        TestGame.NewPlayer();
        TestGame.Player._levelInfo[0].unLockedStageNum = 7;
        TestGame.Player._hintsNum = 9;
        // Pausing saves. Hints zeroed during the pause come back as 9 on resume, so resuming
        // reloads the saved data.
        Host.Pause(true);
        TestGame.Player._hintsNum = 0;
        Host.Pause(false);
        Assert.Equal(9, TestGame.Player._hintsNum);
        TestGame.Player._levelInfo[1].islock = false;
        // Quitting saves the progress and the quit time. After both are wiped in memory, a resume
        // must restore them.
        Host.Quit();
        DateTime quit = BF_App.Instance._quitTime;
        BF_App.Instance._quitTime = DateTime.MinValue;
        BF_DataManager.Instance.playerData = new PlayerData();
        Host.Pause(false);
        Assert.Equal(quit, BF_App.Instance._quitTime);
        Assert.False(TestGame.Player._levelInfo[1].islock);
        TestGame.Run("click PlayBtn");
        Assert.Equal("7 / 50", TestGame.Label("LevelBtn1Stage"));
        // Stored player data is cleared so the next test does not inherit this progress.
        BF_DataManager.Instance.ClearPlayerLocalData();
    }

    [Fact]
    public void CheatResetGivesANewPlayerThatAQuitKeeps()
    {
        TestGame.NewPlayer();
        TestGame.Player._hintsNum = 9;
        TestGame.Player._levelInfo[0].unLockedStageNum = 7;
        BF_DataManager.Instance.SavePlayerLocalData();
        // After a reset and a quit, loading must give a new player: 0 of 50 stages and 3 hints on
        // the first stage.
        TestGame.Run("click CheatBtn", "click CheatResetBtn", "click CheatCloseBtn");
        Host.Quit();
        BF_DataManager.Instance.LoadPlayerLocalData();
        TestGame.Run("click PlayBtn");
        Assert.Equal("0 / 50", TestGame.Label("LevelBtn1Stage"));
        TestGame.Run("click LevelBtn1", "click StageBtn1");
        Assert.Equal("3", TestGame.Label("HintNumText"));
    }

    [Fact]
    public void TableRowsSkipBlankIdsAndStopAtANonIntegerId()
    {
        string file = Path.Combine(AppContext.BaseDirectory, "Resources", "TableData", "t1_rows.txt");
        // The first two lines are column names and types. Row "1 a" is read, the blank id row is
        // skipped, "3 c" loses its trailing CR, and the later "1 d" replaces id 1. The non-integer
        // id "x" ends the read, so id 5 is never loaded.
        File.WriteAllText(file, "index\tgpgsID\nint\tstring\n1\ta\n\tb\n3\tc\r\n1\td\nx\te\n5\tf\n");
        BF_Table table = new BF_Table();
        table.InitTblGPGS("TableData/t1_rows.txt?" + DateTime.Now);
        File.Delete(file);
        Assert.Equal("d", table.GetTblGPGS(1).gpgsID);
        Assert.Equal("c", table.GetTblGPGS(3).gpgsID);
        Assert.False(table.GetTblGPGS(5).hasValue);
    }

    // A device whose locale writes 0,5 still reads the table's 0.5.
    [Fact]
    public void DotsTableReadsPointsWhateverTheLocale()
    {
        string file = Path.Combine(AppContext.BaseDirectory, "Resources", "TableData", "t1_dots.txt");
        // A 116-column row with id 1. The test expects the two pairs 0.5,-1.5 and 2,0 to come back
        // as dot positions with z 0.5.
        string row = "1\tLine\t1\t2\t0.5\t-1.5\t2\t0" + string.Concat(System.Linq.Enumerable.Repeat("\t0", 108));
        File.WriteAllText(file, "groupID\nint\n" + row + "\n");
        CultureInfo culture = CultureInfo.CurrentCulture;
        BF_Table table = new BF_Table();
        try
        {
            // German formatting uses a comma as decimal separator, so a culture-dependent parse
            // would misread "0.5".
            CultureInfo.CurrentCulture = new CultureInfo("de-DE");
            table.InitTblDots("TableData/t1_dots.txt");
        }
        finally
        {
            CultureInfo.CurrentCulture = culture;
            File.Delete(file);
        }
        Assert.Equal(new[] { new Vector3(0.5f, -1.5f, 0.5f), new Vector3(2, 0, 0.5f) }, table.GetTblDots(1).DotPositions);
    }
}
