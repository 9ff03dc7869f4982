using System.IO;
using System.Linq;
using System.Text;
using EVVONEX;
using UnityEngine;
using Xunit;

// The engine stand-in is one static world: the tests run one at a time on one scene.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the game once, as the start does, and drives it with the start's commands.
/// </summary>
public static class TestGame
{
    public static string DataDir;

    public static PlayerData Player
    {
        get { return BF_DataManager.Instance.playerData; }
    }

    public static void Ensure()
    {
        if (DataDir != null)
        {
            return;
        }
        DataDir = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "dots-tests-" + System.IO.Path.GetRandomFileName());
        Directory.CreateDirectory(DataDir);
        Application.persistentDataPath = DataDir;
        GameScene.Build();
        GameScene.Start();
    }

    /// <summary>
    /// A new player at home: every window closed, online, pointer up, nothing left running.
    /// </summary>
    public static void NewPlayer()
    {
        Ensure();
        Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        Run("up", "wait 3");
        foreach (GameObject popup in GameScene.Popups.Concat(new[] { GameScene.LevelWnd, GameScene.StageWnd }))
        {
            popup.SetActive(false);
        }
        BF_DataManager.Instance.playerData = new PlayerData();
        PopUp_Manager.Instance._menu = Menu.Depth0_home;
        Run("wait 0.1");
    }

    public static string Run(params string[] commands)
    {
        StringBuilder output = new StringBuilder();
        foreach (string command in commands)
        {
            output.Append(Commands.Run(command));
        }
        return output.ToString();
    }

    public static string Pixel(Vector3 world)
    {
        return (360 + 100 * world.x) + " " + (640 + 100 * world.y);
    }

    /// <summary>The stored solution of a stage of a level (both 0-based).</summary>
    public static Vector3[] Path(int level, int stage)
    {
        return BF_Table.Instance.GetTblDots(BF_Table.Instance.GetTblLevel(level).stage[stage]).DotPositions;
    }

    /// <summary>Opens a level's stage through the level and stage windows.</summary>
    public static void OpenStage(int level, int stage)
    {
        Run("click PlayBtn", "click LevelBtn" + (level + 1), "click StageBtn" + (stage + 1), "wait 0.5");
    }

    /// <summary>Presses on the first point, moves over the others, releases.</summary>
    public static void Draw(Vector3[] points)
    {
        Run("down " + Pixel(points[0]));
        foreach (Vector3 point in points.Skip(1))
        {
            Run("move " + Pixel(point));
        }
        Run("up", "wait 0.1");
    }

    /// <summary>The text of the UI label named name.</summary>
    public static string Label(string name)
    {
        return GameObject.Find(name).GetComponent<UnityEngine.UI.Text>().text;
    }

    public static bool IsOpen(GameObject window)
    {
        return window.activeInHierarchy;
    }
}
