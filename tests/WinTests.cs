using System.Linq;
using System.Reflection;
using Dradetix;
using EVVONEX;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class WinTests
{
    const string AdCountKey = "NUMOFLEVELPLAYED_FOR_AD";

    static PlayerData Player
    {
        get { return TestGame.Player; }
    }

    static void Win(int stage, string wait)
    {
        TestGame.OpenStage(0, stage);
        TestGame.Draw(TestGame.Path(0, stage));
        TestGame.Run("wait " + wait);
    }

    static bool Shown(string name)
    {
        return GameObject.Find(name) != null;
    }

    [Theory]
    [InlineData("RewardGet1Btn", 4)]
    [InlineData("RewardGet2Btn", 6)]
    public void WinWithUnusedRewardOffersItThenResult(string button, int hints)
    {
        TestGame.NewPlayer();
        Player._levelInfo[0].unLockedStageNum = 1;
        Win(1, "1");
        Assert.False(TestGame.IsOpen(GameScene.StageRewardPop));
        TestGame.Run("wait 1");
        Assert.True(TestGame.IsOpen(GameScene.StageRewardPop));
        Assert.Equal("1 Hint", TestGame.Label("RewardItem1Text"));
        Assert.Equal("3 Hints", TestGame.Label("RewardItem2Text"));
        TestGame.Run("click " + button);
        Assert.False(TestGame.IsOpen(GameScene.StageRewardPop));
        Assert.Equal(hints, Player._hintsNum);
        Assert.Equal(hints.ToString(), TestGame.Label("HintNumText"));
        Assert.True(Player._stage_reward[0, 0].isUsed);
        TestGame.Run("wait 0.5");
        Assert.True(TestGame.IsOpen(GameScene.ResultPop));
    }

    /// <summary>Furthest stage cleared (its reward used up): one more opens; a replay opens none.</summary>
    [Theory]
    [InlineData(0, 0, 1)]
    [InlineData(1, 1, 2)]
    [InlineData(3, 0, 3)]
    public void WinWithoutRewardShowsResultAndSavesProgress(int unlocked, int stage, int expected)
    {
        TestGame.NewPlayer();
        Player._levelInfo[0].unLockedStageNum = unlocked;
        Player._stage_reward[0, 0].isUsed = true;
        BF_DataManager.Instance.SavePlayerLocalData();
        Win(stage, "4");
        Assert.False(TestGame.IsOpen(GameScene.StageRewardPop));
        Assert.True(TestGame.IsOpen(GameScene.ResultPop));
        Assert.True(Shown("ResultNextBtn"));
        Assert.False(Shown("ResultLevelClearBtn"));
        Assert.Equal(stage + 1, Player._selectStage);
        BF_DataManager.Instance.LoadPlayerLocalData();
        Assert.Equal(expected, Player._levelInfo[0].unLockedStageNum);
    }

    [Fact]
    public void NextLoadsNextBoardAndCountsTowardInterstitial()
    {
        TestGame.NewPlayer();
        int stored = PlayerPrefs.GetInt(AdCountKey, 0);
        PlayerPrefs.SetInt(AdCountKey, 3);
        ParticleSystem[] stars = GameScene.GameManager._starEft.GetComponent<starFxController>()._stars;
        foreach (ParticleSystem star in stars)
        {
            star.Stop();
        }
        Win(0, "4");
        Assert.True(GameScene.GameManager._starEft.activeSelf);
        Assert.All(stars, star => Assert.True(star.isPlaying));
        TestGame.Run("click ResultNextBtn");
        int count = PlayerPrefs.GetInt(AdCountKey, 0);
        PlayerPrefs.SetInt(AdCountKey, stored);
        Assert.Equal(4, count);
        Assert.False(TestGame.IsOpen(GameScene.ResultPop));
        Assert.False(GameScene.GameManager._starEft.activeSelf);
        Assert.False(GameScene.GameManager._confettiEft.activeSelf);
        Assert.Equal("2", TestGame.Label("CurStageText"));
        LineRenderer board = GameScene.GameManager._lineBg.GetComponent<LineRenderer>();
        Assert.Equal(TestGame.Path(0, 1), Enumerable.Range(0, board.positionCount).Select(board.GetPosition));
        Assert.True(Dradetix_Fade.instance._img.gameObject.activeSelf);
        TestGame.Run("wait 1");
        Assert.False(Dradetix_Fade.instance._img.gameObject.activeSelf);
    }

    [Fact]
    public void ClearingLastStageOpensNextLevelAndReportsAchievementOnce()
    {
        TestGame.NewPlayer();
        Player._levelInfo[0].unLockedStageNum = 49;
        int reported = Social.reportedProgress.Count;
        Win(49, "4");
        Assert.False(Player._levelInfo[1].islock);
        Assert.Equal(50, Player._levelInfo[0].unLockedStageNum);
        Assert.Equal(new[] { 1, 0 }, new[] { Player._selectlevel, Player._selectStage });
        Assert.True(Player._levelInfo[0].isArcheved);
        Assert.Equal(new[] { "ACHIEVEMENT_LEVEL_1_CLEAR_ID" }, Social.reportedProgress.Skip(reported));
        Assert.False(Shown("ResultNextBtn"));
        TestGame.Run("click ResultLevelClearBtn");
        Assert.True(TestGame.IsOpen(GameScene.UnlockingPop));
        Assert.False(TestGame.IsOpen(GameScene.ResultPop));
    }

    [Fact]
    public void ReplayingClearedLastStageShowsNextAndReportsNothing()
    {
        TestGame.NewPlayer();
        Player._levelInfo[0].unLockedStageNum = 50;
        Player._levelInfo[0].isArcheved = true;
        int reported = Social.reportedProgress.Count;
        TestGame.OpenStage(0, 49);
        Player._levelInfo[1].islock = false;
        TestGame.Draw(TestGame.Path(0, 49));
        TestGame.Run("wait 4");
        Assert.Equal(reported, Social.reportedProgress.Count);
        Assert.True(Shown("ResultNextBtn"));
        Assert.False(Shown("ResultLevelClearBtn"));
    }

    [Theory]
    [InlineData(true, 1)]
    [InlineData(false, 0)]
    public void SignInReportsFullyClearedLevels(bool online, int reports)
    {
        TestGame.NewPlayer();
        Player._levelInfo[2].unLockedStageNum = 50;
        Player._levelInfo[3].unLockedStageNum = 49;
        int reported = Social.reportedProgress.Count;
        if (!online)
        {
            Application.internetReachability = NetworkReachability.NotReachable;
        }
        typeof(GPGS).GetMethod("Start", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(GameScene.App.GetComponent<GPGS>(), null);
        TestGame.Run("wait 1");
        Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        Assert.Equal(Enumerable.Repeat("ACHIEVEMENT_LEVEL_3_CLEAR_ID", reports), Social.reportedProgress.Skip(reported));
    }

    [Theory]
    [InlineData(0, 0)]
    [InlineData(5, 2)]
    public void HelpOpensOnceOnItsStageWithItsPage(int stage, int page)
    {
        TestGame.NewPlayer();
        Player._levelInfo[0].unLockedStageNum = 5;
        TestGame.OpenStage(0, stage);
        Assert.True(TestGame.IsOpen(GameScene.HelpPop));
        Assert.Equal(new[] { 0, 1, 2 }.Select(i => i == page), GameScene.HelpPop.GetComponent<P3_HelpManager>()._pages.Select(p => p.activeSelf));
        TestGame.Run("click HelpCloseBtn");
        TestGame.OpenStage(0, stage);
        Assert.False(TestGame.IsOpen(GameScene.HelpPop));
    }

    [Fact]
    public void EscapeStepsBackOneDepthThenQuitWindow()
    {
        TestGame.NewPlayer();
        TestGame.OpenStage(0, 0);
        Assert.NotEmpty(Object.FindObjectsOfType<DotsManager>());
        TestGame.Run("key Escape");
        Assert.True(TestGame.IsOpen(GameScene.StageWnd));
        Assert.Empty(Object.FindObjectsOfType<DotsManager>());
        TestGame.Run("key Escape");
        Assert.True(TestGame.IsOpen(GameScene.LevelWnd));
        Assert.False(TestGame.IsOpen(GameScene.StageWnd));
        TestGame.Run("key Escape");
        Assert.False(TestGame.IsOpen(GameScene.LevelWnd));
        Assert.False(TestGame.IsOpen(GameScene.QuitWnd));
        TestGame.Run("key Escape");
        Assert.True(TestGame.IsOpen(GameScene.QuitWnd));
        TestGame.Run("key Escape");
        Assert.False(TestGame.IsOpen(GameScene.QuitWnd));
        TestGame.Run("key Escape", "click QuitBtn");
        bool quit = Host.QuitRequested;
        Host.QuitRequested = false;
        Assert.True(quit);
    }
}
