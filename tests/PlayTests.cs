/*
 * Plays through the level window, the stage window and the board on the shared game scene, using
 * TestGame's scripted clicks, pointer presses and waits. Board tests open a stage with Play, then
 * move from dot to dot with Press and Step, which turn world points into pixels and let one frame
 * run. Results are read from the game manager's line renderers, connection table and hint markers,
 * covering locking, one-way and two-way edges, reset and redraw, hints and the free-hint popup.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PlayTests
{
    static P3_GameManager Gm
    {
        get { return GameScene.GameManager; }
    }

    [Fact]
    public void LevelWindowShowsLevelsAndOpensStagesOrShop()
    {
        TestGame.NewPlayer();
        TestGame.Player._levelInfo[0].unLockedStageNum = 12;
        TestGame.Run("click PlayBtn");
        Assert.Equal("LEVEL 1", TestGame.Label("LevelBtn1Label"));
        // unLockedStageNum 12 appears as 12 of 50 stages on level 1's button, while level 10 keeps
        // its lock.
        Assert.Equal("12 / 50", TestGame.Label("LevelBtn1Stage"));
        Assert.Null(GameObject.Find("LevelBtn1Lock"));
        Assert.Equal("LEVEL 10", TestGame.Label("LevelBtn10Label"));
        Assert.NotNull(GameObject.Find("LevelBtn10Lock"));
        TestGame.Run("click LevelBtn1");
        Assert.True(TestGame.IsOpen(GameScene.StageWnd));
        Assert.Equal(0, TestGame.Player._selectlevel);
        // The price label is cleared first, so the later check shows that the shop filled it from
        // the store product's price.
        GameScene.ShopWnd.GetComponent<P3_Shop>()._price.text = "";
        TestGame.Run("click PlayBtn", "click LevelBtn10");
        Assert.True(TestGame.IsOpen(GameScene.ShopWnd));
        Assert.Equal(9, GameScene.ShopWnd.GetComponent<P3_Shop>()._levelID);
        Assert.Equal("$0.99", TestGame.Label("ShopPrice"));
    }

    // After a reset a level the player had opened is locked again: it may only offer the shop.
    [Fact]
    public void LevelLockedAgainOpensOnlyTheShop()
    {
        TestGame.NewPlayer();
        TestGame.Player._levelInfo[1].islock = false;
        TestGame.Run("click PlayBtn");
        // A second NewPlayer locks level 2 again, so the level window must follow the new player
        // and not what it showed before.
        TestGame.NewPlayer();
        TestGame.Run("click PlayBtn", "click LevelBtn2");
        Assert.True(TestGame.IsOpen(GameScene.ShopWnd));
        Assert.False(TestGame.IsOpen(GameScene.StageWnd));
    }

    [Fact]
    public void OpenStageLoadsItsBoardAndLockedStageDoesNothing()
    {
        TestGame.NewPlayer();
        TestGame.Player._levelInfo[0].unLockedStageNum = 7;
        TestGame.Run("click PlayBtn", "click LevelBtn1");
        Assert.Null(GameObject.Find("StageBtn8Lock"));
        // unLockedStageNum 7 leaves stage button 8 (index 7) open and button 9 locked. Clicking a
        // locked button keeps the window open and the selection unchanged.
        Assert.NotNull(GameObject.Find("StageBtn9Lock"));
        TestGame.Run("click StageBtn9");
        Assert.True(TestGame.IsOpen(GameScene.StageWnd));
        Assert.Equal(0, TestGame.Player._selectStage);
        TestGame.Run("click StageBtn8", "wait 0.5");
        Assert.False(TestGame.IsOpen(GameScene.StageWnd));
        Vector3[] path = TestGame.Path(0, 7);
        DotsManager[] dots = Object.FindObjectsOfType<DotsManager>().OrderBy(d => d._index).ToArray();
        Assert.Equal(new[] { "1", "2", "3", "4" }, dots.Select(d => d._text.text));
        Assert.Equal(path.Distinct(), dots.Select(d => d.transform.position));
        Assert.Equal(path, Points(Gm._lineBg.GetComponent<LineRenderer>()));
        OnewayManager arrow = Assert.Single(Object.FindObjectsOfType<OnewayManager>());
        Assert.Equal(new Vector2(2, -2), (Vector2)arrow.transform.position);
        LineRenderer mark = Assert.Single(Object.FindObjectsOfType<TwoWayManager>()).GetComponent<LineRenderer>();
        Assert.True(mark.enabled);
        Assert.Equal(new[] { new Vector3(-2, -2, -0.8f), new Vector3(2, 2, -0.8f) }, Points(mark));
        Assert.Equal("Lv 1", TestGame.Label("CurLevelText"));
        // Both labels are one-based: level 0 shows Lv 1 and stage 7 shows 8.
        Assert.Equal("8", TestGame.Label("CurStageText"));
    }

    [Fact]
    public void EachAllowedMoveUsesUpItsConnection()
    {
        Play(0);
        AndroidJavaObject.Calls.Clear();
        GameScene.Sound._SoundEffect.played.Clear();
        Press(Dot(0));
        Step(Dot(1));
        Assert.Equal(2, Line().positionCount);
        // The connection just used, from dot 0 to dot 1, drops to 0 in the table.
        Assert.Equal(0, Gm._table[0, 1]);
        Assert.Contains("vibrate(7)", AndroidJavaObject.Calls);
        Assert.Contains(GameScene.Sound._SoundEffect.played, clip => clip.name == "Movable");
        Step(Dot(0));
        // Going back along the used edge is refused. The line keeps two points and vibrate(50) is
        // sent.
        Assert.Equal(2, Line().positionCount);
        Assert.Contains("vibrate(50)", AndroidJavaObject.Calls);
        TestGame.Run("up", "wait 0");
        Assert.Equal(new Vector3(2, -2, -0.5f), Line().GetPosition(1));
        // On release the drawn point gets depth -0.5 and the temporary line is cleared.
        Assert.Equal(0, Gm._lineTemp.positionCount);
    }

    [Fact]
    public void OneWayEdgeOnlyInItsDirection()
    {
        Play(3);
        Press(Dot(2));
        Step(Dot(1));
        // Dot 2 to dot 1 runs against the arrow, so the line holds only the pressed dot.
        Assert.Equal(1, Line().positionCount);
        TestGame.Run("up", "click ResetBtn");
        Press(Dot(1));
        Step(Dot(2));
        Assert.Equal(2, Line().positionCount);
    }

    [Fact]
    public void TwoWayEdgeTwiceThenLastConnectionWins()
    {
        Play(5);
        Vector3[] path = TestGame.Path(0, 5);
        LineRenderer mark = Object.FindObjectOfType<TwoWayManager>().GetComponent<LineRenderer>();
        Press(path[0]);
        Step(path[1]);
        Step(path[2]);
        Step(path[3]);
        // The two-way mark stays on through path[3] and goes off with the step to path[4].
        Assert.True(mark.enabled);
        Step(path[4]);
        Assert.False(mark.enabled);
        Assert.Equal(5, Line().positionCount);
        Step(path[5]);
        // Waiting 3.5 seconds lets the result popup open, and finishing stage 5 raises
        // unLockedStageNum from 5 to 6.
        TestGame.Run("up", "wait 3.5");
        Assert.Equal(6, Line().positionCount);
        Assert.True(TestGame.IsOpen(GameScene.ResultPop));
        Assert.Equal(6, TestGame.Player._levelInfo[0].unLockedStageNum);
    }

    [Theory]
    [InlineData("ResetBtn", 0)]
    [InlineData("ReDrawBtn", 1)]
    public void ResetBringsTheSameBoardBackWhole(string button, int hintsUsed)
    {
        Play(7);
        // The table is cloned because the game changes _table in place as connections are used.
        int[,] fresh = (int[,])Gm._table.Clone();
        Vector3[] path = TestGame.Path(0, 7);
        TestGame.Run("click HintBtn", "wait 1");
        TestGame.Draw(path.Take(5).ToArray());
        TestGame.Run("click " + button, "wait 0");
        Assert.Equal(0, Line().positionCount);
        Assert.Equal(0, Gm._lineHint.positionCount);
        Assert.Equal(fresh, Gm._table);
        // After the one hint, ResetBtn brings _hintUsed back to 0, while ReDrawBtn leaves it at 1.
        Assert.Equal(hintsUsed, Gm._hintUsed);
        Assert.Equal(4, Object.FindObjectsOfType<DotsManager>().Length);
        Assert.Single(Object.FindObjectsOfType<OnewayManager>());
        Assert.True(Assert.Single(Object.FindObjectsOfType<TwoWayManager>()).GetComponent<LineRenderer>().enabled);
        Assert.Empty(Object.FindObjectsOfType<Hint_manager>());
    }

    [Fact]
    public void HintShowsNextThreePointsAtMostCeilThirdOfPoints()
    {
        Play(7);
        TestGame.Player._hintsNum = 5;
        TestGame.Run("click HintBtn", "wait 1");
        Assert.Equal(3, Gm._lineHint.positionCount);
        Assert.Equal(new[] { "1", "2", "3" }, Markers());
        Assert.Equal("4", TestGame.Label("HintNumText"));
        TestGame.Run("click HintBtn", "wait 2");
        // A dot visited twice shows both of its step numbers, as in "1, 4".
        Assert.Equal(new[] { "1, 4", "2", "3, 5", "6" }, Markers());
        TestGame.Run("click HintBtn", "wait 2", "click HintBtn", "wait 2");
        // Stage 7's path has 7 points, and three hints of three points cover them. The fourth
        // click takes no hint, leaving 5 - 3 = 2.
        Assert.Equal(7, Gm._lineHint.positionCount);
        Assert.Equal(2, TestGame.Player._hintsNum);
    }

    [Fact]
    public void NoHintsLeftOpensFreeHintPopup()
    {
        Play(1);
        TestGame.Player._hintsNum = 1;
        TestGame.Run("click HintBtn", "wait 1");
        // Using the last hint turns the counter into the free-ad label, and the next click opens
        // the popup instead.
        Assert.Equal("Free AD", TestGame.Label("HintNumText"));
        TestGame.Run("click HintBtn");
        Assert.True(TestGame.IsOpen(GameScene.FreeHintPop));
    }

    static void Play(int stage)
    {
        // unLockedStageNum is set to the stage itself so that OpenStage can load it.
        TestGame.NewPlayer();
        TestGame.Player._levelInfo[0].unLockedStageNum = stage;
        TestGame.OpenStage(0, stage);
    }

    static void Press(Vector3 point)
    {
        TestGame.Run("down " + TestGame.Pixel(point), "wait 0");
    }

    static void Step(Vector3 point)
    {
        TestGame.Run("move " + TestGame.Pixel(point), "wait 0");
    }

    static Vector3 Dot(int index)
    {
        return Gm.GetVectorUnique(index);
    }

    static LineRenderer Line()
    {
        return Gm._line.GetComponent<LineRenderer>();
    }

    static Vector3[] Points(LineRenderer line)
    {
        return Enumerable.Range(0, line.positionCount).Select(line.GetPosition).ToArray();
    }

    static string[] Markers()
    {
        return Object.FindObjectsOfType<Hint_manager>().OrderBy(h => h.name).Select(h => h._text.text).ToArray();
    }
}
