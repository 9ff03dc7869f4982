using System;
using System.IO;
using UnityEngine;

/// <summary>
/// The start: builds and starts the scene, then runs one command a line from standard input (see
/// Commands). Settings come from the environment:
///   DOTS_DATA_DIR     the data folder (Application.persistentDataPath); default: DotsGame
///                        under the user's local application data folder
///   DOTS_VERSION_URL  the version-check address (Dradetix_CheckVersion._url); empty: no check
///   DOTS_OFFLINE      1 or true: no internet (Application.internetReachability)
/// </summary>
public static class Program
{
    public static void Main()
    {
        string dataDir = Environment.GetEnvironmentVariable("DOTS_DATA_DIR");
        if (string.IsNullOrEmpty(dataDir))
        {
            dataDir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "DotsGame");
        }
        Directory.CreateDirectory(dataDir);
        Application.persistentDataPath = dataDir;

        string offline = Environment.GetEnvironmentVariable("DOTS_OFFLINE") ?? "";
        if (offline == "1" || offline.Equals("true", StringComparison.OrdinalIgnoreCase))
        {
            Application.internetReachability = NetworkReachability.NotReachable;
        }

        GameScene.Build();
        GameScene.CheckVersion._url = Environment.GetEnvironmentVariable("DOTS_VERSION_URL") ?? "";
        GameScene.Start();

        string line;
        while (!Commands.HasQuit && (line = Console.ReadLine()) != null)
        {
            Console.Write(Commands.Run(line));
            // The game's own quit button asks the application to quit.
            if (Host.QuitRequested)
            {
                break;
            }
        }
        if (!Commands.HasQuit)
        {
            Host.Quit();
        }
    }
}
