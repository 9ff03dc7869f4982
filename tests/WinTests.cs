/*
 * Plays stages to a win and checks what follows: the stage reward popup, the result popup and its
 * buttons, saved progress, level unlocks, achievements, the next board, the coming-soon end, help
 * pages and the Escape key's path back through the windows. Win opens a stage of level index 0,
 * draws that stage's solution from TestGame.Path and waits, so a test only prepares the player and
 * then reads popups, labels and the Social and Host fakes. The waits matter because the reward and
 * result popups appear only after delays that the "wait" commands step through.
 */
using System.Linq;
using Dradetix;
using EVVONEX;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class WinTests
{
    /// <summary>
    /// Only ever uses level index 0. The wait is passed as text to the "wait" command.
    /// </summary>
    static void Win(int stage, string wait)
    {
        TestGame.OpenStage(0, stage);
        TestGame.Draw(TestGame.Path(0, stage));
        TestGame.Run("wait " + wait);
    }

    static bool Shown(string name)
    {
        // GameObject.Find returns only active objects, so this tells whether a button is visible.
        return GameObject.Find(name) != null;
    }

    [Theory]
    [InlineData("RewardGet1Btn", 4)]
    [InlineData("RewardGet2Btn", 6)]
    public void WinWithUnusedRewardOffersItThenResult(string button, int hints)
    {
        TestGame.NewPlayer();
        TestGame.Player._levelInfo[0].unLockedStageNum = 1;
        // One second after the win the reward popup is not open yet. After another second it is.
        Win(1, "1");
        Assert.False(TestGame.IsOpen(GameScene.StageRewardPop));
        TestGame.Run("wait 1");
        Assert.True(TestGame.IsOpen(GameScene.StageRewardPop));
        Assert.Equal("1 Hint", TestGame.Label("RewardItem1Text"));
        Assert.Equal("3 Hints", TestGame.Label("RewardItem2Text"));
        // Reward 1 gives 1 hint (3 to 4) and reward 2 gives 3 (3 to 6). Either choice marks the
        // stage reward used, and the result popup follows within 0.5 s.
        TestGame.Run("click " + button);
        Assert.False(TestGame.IsOpen(GameScene.StageRewardPop));
        Assert.Equal(hints, TestGame.Player._hintsNum);
        Assert.Equal(hints.ToString(), TestGame.Label("HintNumText"));
        Assert.True(TestGame.Player._stage_reward[0, 0].isUsed);
        TestGame.Run("wait 0.5");
        Assert.True(TestGame.IsOpen(GameScene.ResultPop));
    }

    /// <summary>Furthest stage cleared (its reward used up): one more opens; a replay opens none.</summary>
    [Theory]
    [InlineData(0, 0, 1)]
    [InlineData(3, 0, 3)]
    public void WinWithoutRewardShowsResultAndSavesProgress(int unlocked, int stage, int expected)
    {
        TestGame.NewPlayer();
        TestGame.Player._levelInfo[0].unLockedStageNum = unlocked;
        TestGame.Player._stage_reward[0, 0].isUsed = true;
        // Saving before the win makes the reload below read only what the win itself saved.
        BF_DataManager.Instance.SavePlayerLocalData();
        Win(stage, "4");
        Assert.False(TestGame.IsOpen(GameScene.StageRewardPop));
        Assert.True(TestGame.IsOpen(GameScene.ResultPop));
        Assert.True(Shown("ResultNextBtn"));
        Assert.False(Shown("ResultLevelClearBtn"));
        Assert.Equal(stage + 1, TestGame.Player._selectStage);
        BF_DataManager.Instance.LoadPlayerLocalData();
        Assert.Equal(expected, TestGame.Player._levelInfo[0].unLockedStageNum);
    }

    [Fact]
    public void NextLoadsNextBoard()
    {
        TestGame.NewPlayer();
        // The stars are stopped first, so seeing them play after the win proves the win restarted
        // them.
        ParticleSystem[] stars = GameScene.GameManager._starEft.GetComponent<starFxController>()._stars;
        foreach (ParticleSystem star in stars)
        {
            star.Stop();
        }
        Win(0, "4");
        Assert.True(GameScene.GameManager._starEft.activeSelf);
        Assert.All(stars, star => Assert.True(star.isPlaying));
        TestGame.Run("click ResultNextBtn");
        Assert.False(TestGame.IsOpen(GameScene.ResultPop));
        Assert.False(GameScene.GameManager._starEft.activeSelf);
        Assert.False(GameScene.GameManager._confettiEft.activeSelf);
        Assert.Equal("2", TestGame.Label("CurStageText"));
        LineRenderer board = GameScene.GameManager._lineBg.GetComponent<LineRenderer>();
        // The board's line positions must equal stage 1's solution path, which shows the next
        // board was loaded.
        Assert.Equal(TestGame.Path(0, 1), Enumerable.Range(0, board.positionCount).Select(board.GetPosition));
        // The fade overlay is up right after Next and gone one second later.
        Assert.True(Dradetix_Fade.instance._img.gameObject.activeSelf);
        TestGame.Run("wait 1");
        Assert.False(Dradetix_Fade.instance._img.gameObject.activeSelf);
    }

    [Fact]
    public void ClearingLastStageOpensNextLevelAndReportsAchievementOnce()
    {
        TestGame.NewPlayer();
        // Stage 49 is the last of 50. Winning it sets 50 unlocked, unlocks level index 1, selects
        // level 1 stage 0, and marks and reports the achievement once. The result then offers
        // LevelClear instead of Next.
        TestGame.Player._levelInfo[0].unLockedStageNum = 49;
        int reported = Social.reportedProgress.Count;
        Win(49, "4");
        Assert.False(TestGame.Player._levelInfo[1].islock);
        Assert.Equal(50, TestGame.Player._levelInfo[0].unLockedStageNum);
        Assert.Equal(new[] { 1, 0 }, new[] { TestGame.Player._selectlevel, TestGame.Player._selectStage });
        Assert.True(TestGame.Player._levelInfo[0].isArcheved);
        Assert.Equal(new[] { "ACHIEVEMENT_LEVEL_1_CLEAR_ID" }, Social.reportedProgress.Skip(reported));
        Assert.Matches("\nachievements: .*ACHIEVEMENT_LEVEL_1_CLEAR_ID\n", TestGame.Run("show"));
        Assert.False(Shown("ResultNextBtn"));
        TestGame.Run("click ResultLevelClearBtn");
        Assert.True(TestGame.IsOpen(GameScene.UnlockingPop));
        Assert.False(TestGame.IsOpen(GameScene.ResultPop));
    }

    [Fact]
    public void ReplayingClearedLastStageShowsNextAndReportsNothing()
    {
        TestGame.NewPlayer();
        // The level is already cleared and marked, and level index 1 is unlocked before the win,
        // so the result shows Next and nothing is reported.
        TestGame.Player._levelInfo[0].unLockedStageNum = 50;
        TestGame.Player._levelInfo[0].isArcheved = true;
        int reported = Social.reportedProgress.Count;
        TestGame.OpenStage(0, 49);
        TestGame.Player._levelInfo[1].islock = false;
        TestGame.Draw(TestGame.Path(0, 49));
        TestGame.Run("wait 4");
        Assert.Equal(reported, Social.reportedProgress.Count);
        Assert.True(Shown("ResultNextBtn"));
        Assert.False(Shown("ResultLevelClearBtn"));
    }

    /// <summary>Level 10's last two stages: each result offers NEXT alone; the last NEXT is coming soon.</summary>
    [Fact]
    public void ClearingTheLastStageOfTheLastLevelLeadsToComingSoon()
    {
        TestGame.NewPlayer();
        // Level index 9 is the last level. Both of its final wins offer only Next, and the last
        // Next opens the coming-soon popup.
        TestGame.Player._levelInfo[9].islock = false;
        TestGame.Player._levelInfo[9].unLockedStageNum = 48;
        TestGame.OpenStage(9, 48);
        TestGame.Draw(TestGame.Path(9, 48));
        TestGame.Run("wait 4", "click ResultNextBtn", "wait 1");
        TestGame.Draw(TestGame.Path(9, 49));
        TestGame.Run("wait 4");
        Assert.True(Shown("ResultNextBtn"));
        Assert.False(Shown("ResultLevelClearBtn"));
        Assert.False(TestGame.IsOpen(GameScene.ComingSoonPop));
        TestGame.Run("click ResultNextBtn");
        Assert.True(TestGame.IsOpen(GameScene.ComingSoonPop));
    }

    [Theory]
    [InlineData(true, 1)]
    [InlineData(false, 0)]
    public void SignInReportsFullyClearedLevels(bool online, int reports)
    {
        TestGame.NewPlayer();
        // Level index 2 is fully cleared and reported at sign-in. Index 3, one stage short, is
        // not. Offline, nothing is reported.
        TestGame.Player._levelInfo[2].unLockedStageNum = 50;
        TestGame.Player._levelInfo[3].unLockedStageNum = 49;
        int reported = Social.reportedProgress.Count;
        if (!online)
        {
            Application.internetReachability = NetworkReachability.NotReachable;
        }
        GameObject signIn = new GameObject("SignIn");
        signIn.AddComponent<GPGS>();
        TestGame.Run("wait 1");
        Object.Destroy(signIn);
        Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        Assert.Equal(Enumerable.Repeat("ACHIEVEMENT_LEVEL_3_CLEAR_ID", reports), Social.reportedProgress.Skip(reported));
    }

    [Theory]
    [InlineData(0, 0)]
    [InlineData(5, 2)]
    public void HelpOpensOnceOnItsStageWithItsPage(int stage, int page)
    {
        TestGame.NewPlayer();
        TestGame.Player._levelInfo[0].unLockedStageNum = 5;
        TestGame.OpenStage(0, stage);
        Assert.True(TestGame.IsOpen(GameScene.HelpPop));
        string shown = TestGame.Run("show");
        // Checks which of the three "HELP n" page labels appear and compares that with the
        // expected page index.
        Assert.Equal(new[] { 0, 1, 2 }.Select(i => i == page), new[] { 1, 2, 3 }.Select(i => shown.Contains("HelpPage" + i + "Label: HELP " + i + "\n")));
        TestGame.Run("click HelpCloseBtn");
        TestGame.OpenStage(0, stage);
        Assert.False(TestGame.IsOpen(GameScene.HelpPop));
    }

    [Fact]
    public void EscapeStepsBackOneDepthThenQuitWindow()
    {
        TestGame.NewPlayer();
        TestGame.OpenStage(0, 0);
        Vector3[] path = TestGame.Path(0, 0);
        // After a hint, a drag is started on the path and moved off to 400,600, so play is
        // mid-drag with DotsManager objects alive.
        TestGame.Run("click HintBtn", "wait 1", "down " + TestGame.Pixel(path[0]), "move " + TestGame.Pixel(path[1]), "move 400 600");
        Assert.NotEmpty(Object.FindObjectsOfType<DotsManager>());
        // Escape during play returns to the stage window and removes the dots. After the pointer
        // is released, no line objects remain in the dump.
        TestGame.Run("key Escape");
        Assert.True(TestGame.IsOpen(GameScene.StageWnd));
        Assert.Empty(Object.FindObjectsOfType<DotsManager>());
        Assert.DoesNotMatch("\n(LineBg|LineHint|Line|LineTemp):", TestGame.Run("up", "show"));
        TestGame.Run("key Escape");
        Assert.True(TestGame.IsOpen(GameScene.LevelWnd));
        Assert.False(TestGame.IsOpen(GameScene.StageWnd));
        // From the level window, Escape goes home. The next Escape opens the quit window, another
        // closes it, and then Escape with QuitBtn requests a quit.
        TestGame.Run("key Escape");
        Assert.False(TestGame.IsOpen(GameScene.LevelWnd));
        Assert.False(TestGame.IsOpen(GameScene.QuitWnd));
        TestGame.Run("key Escape");
        Assert.True(TestGame.IsOpen(GameScene.QuitWnd));
        TestGame.Run("key Escape");
        Assert.False(TestGame.IsOpen(GameScene.QuitWnd));
        TestGame.Run("key Escape", "click QuitBtn");
        // The flag is read and cleared before asserting so a failure does not leave it set.
        bool quit = Host.QuitRequested;
        Host.QuitRequested = false;
        Assert.True(quit);
    }
}
