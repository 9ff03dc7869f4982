/*
 * Checks small game pieces: Score's cap, Timer's timeout, a pooled flying text, the delayed
 * result-star sound, the named and random resource pools, and the random stage button. Score is
 * read through reflection on its private _score field. The rest run on the shared scene, where
 * TestGame.Run's waits advance game time.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using EVVONEX;
using UnityEngine;
using Xunit;

public class PiecesTests
{
    [Fact]
    public void ScoreAddsUpToItsCap()
    {
        Score score = new Score();
        FieldInfo total = typeof(Score).GetField("_score", BindingFlags.NonPublic | BindingFlags.Instance);
        score.Add(1000);
        score.Add(500);
        Assert.Equal(1500, total.GetValue(score));
        // 1500 plus 999 more additions of 1000 would reach 1,000,500, so the total stops at
        // 999999.
        for (int i = 0; i < 999; i++)
        {
            score.Add(1000);
        }
        Assert.Equal(999999, total.GetValue(score));
        score.Clear();
        Assert.Equal(0, total.GetValue(score));
    }

    [Fact]
    public void TimerTimesOutAtItsLimitUntilReset()
    {
        Timer timer = new Timer(1f);
        timer.Update(0.6f);
        Assert.False(timer.IsTimeOut);
        // 0.6 + 0.6 = 1.2 passes the 1-second limit, and Reset starts the count again from zero.
        timer.Update(0.6f);
        Assert.True(timer.IsTimeOut);
        timer.Reset();
        timer.Update(0.6f);
        Assert.False(timer.IsTimeOut);
    }

    [Fact]
    public void FlyingTextShowsItsMessageThenGoesBackToItsPool()
    {
        TestGame.NewPlayer();
        GameObject text = ObjectPool.Instance.PopFromPool("flyingText", null);
        text.GetComponent<flyingText>()._msg = "+3";
        text.SetActive(true);
        TestGame.Run("wait 0.5");
        Assert.Equal("+3", text.GetComponent<TextMesh>().text);
        Assert.True(text.activeSelf);
        TestGame.Run("wait 0.6");
        Assert.False(text.activeSelf);
        // Popping returns the same object, which shows it went back to the pool. It is pushed
        // again to leave the pool as it was found.
        Assert.Same(text, ObjectPool.Instance.PopFromPool("flyingText", null));
        ObjectPool.Instance.PushToPool("flyingText", text);
    }

    [Fact]
    public void SoundDelayPlaysTheResultStarAfterAPause()
    {
        TestGame.NewPlayer();
        List<AudioClip> played = GameScene.Sound._SoundEffect.played;
        // Turned off first so that the next SetActive(true) enables it afresh. The sound must then
        // come between 0.25 and 0.35 seconds.
        GameScene.GameManager._starEft.SetActive(false);
        played.Clear();
        GameScene.GameManager._starEft.SetActive(true);
        TestGame.Run("wait 0.25");
        Assert.Empty(played);
        TestGame.Run("wait 0.1");
        Assert.Equal(new[] { GameScene.Sound._resultStarAudioClip }, played);
        GameScene.GameManager._starEft.SetActive(false);
    }

    [Fact]
    public void PoolsFindByNameAndPickOneOfFourAtRandom()
    {
        TestGame.Ensure();
        Assert.Equal("Level2", Dradetix_Materal.GetMaterial("Level2").name);
        Assert.Equal("3", Dradetix_Prefeb.GetPrefab("3").name);
        Assert.Equal("4", Dradetix_Resource.GetSprite("4").name);
        Assert.Null(Dradetix_Materal.GetMaterial("Level5"));
        string[] names = { "1", "2", "3", "4" };
        Assert.Equal(names.Select(n => "Level" + n), Picks(() => Dradetix_Materal.GetRandomMaterial()));
        Assert.Equal(names, Picks(() => Dradetix_Prefeb.GetRandomPrefab()));
        Assert.Equal(names, Picks(() => Dradetix_Resource.GetRandomSprite()));
    }

    [Fact]
    public void RandomStageLoadsOneOfTheFirstFourBoards()
    {
        TestGame.NewPlayer();
        TestGame.Run("click RandomStageBtn", "wait 0.5");
        Vector3[] board = GameScene.GameManager._uniqueDotVectorList._nodeList.Select(node => node.Data).ToArray();
        // The loaded board's unique dots must match the distinct positions of one of tables 1 to
        // 4.
        Assert.Contains(Enumerable.Range(1, 4), n => BF_Table.Instance.GetTblDots(n).DotPositions.Distinct().SequenceEqual(board));
    }

    // The names of 40 random picks, each name once, sorted.
    static IEnumerable<string> Picks(System.Func<Object> pick)
    {
        // Across 40 picks, each of the four names is missed with chance 0.75^40, about 1 in
        // 100000, so all four nearly always appear.
        return Enumerable.Range(0, 40).Select(i => pick().name).Distinct().OrderBy(name => name);
    }
}
