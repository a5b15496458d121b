using Fibers;
using UnityEngine;

/// <summary>
/// Starts the game as its Boot does, and plays the user: frames, clicks by path.
/// </summary>
internal static class ViewTestHost
{
    public static void Boot(string cloudFile = null)
    {
        EngineLoop.Reset();
        EngineLoop.SettingsFolder = null;
        CloudClient.DataFile = cloudFile;
        new GameObject("Boot").AddComponent<Boot>();
        Frames(2);
    }

    public static void Frames(int n)
    {
        for (int i = 0; i < n; i++)
        {
            EngineLoop.Frame(0.1f);
        }
    }

    public static void Click(string path)
    {
        EngineLoop.Find(path).GetComponent<UIButton>().Click();
    }

    public static Fiber Run(System.Collections.IEnumerator routine)
    {
        Fiber fiber = new Fiber();
        fiber.Start(routine);
        return fiber;
    }
}
