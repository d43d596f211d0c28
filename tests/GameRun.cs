using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Host;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>
/// Starts the game as the start program does, on fresh saved data unless a run is continued, and
/// steps its frames directly.
/// </summary>
public static class GameRun
{
    public static string DataDir { get; private set; }

    public static void Start(string scene, string micWav = null, bool keepData = false)
    {
        if (!keepData || DataDir == null)
        {
            DataDir = Path.Combine(Path.GetTempPath(), "guitargame-tests", Guid.NewGuid().ToString("N"));
            // A first run starts as a new process would: no game mode or note scores left in memory.
            GameInfo.gameMode = GameMode.Normal;
            GameInfo.isPracticeMode = false;
            ((System.Collections.IDictionary)typeof(APIClient).GetField("annotationNoteScores", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(APIClientSingleton.Instance)).Clear();
        }
        Environment.SetEnvironmentVariable("GAME_DATA_DIR", DataDir);
        Environment.SetEnvironmentVariable("MIC_WAV", micWav);
        EngineHost.Reset();
        SceneTable.Start(scene);
    }

    public static string ActiveScene => SceneManager.GetActiveScene().name;

    /// <summary>
    /// Steps until the named scene is the active one; fails the test after maxFrames.
    /// </summary>
    public static void StepUntilScene(string scene, int maxFrames = 1200)
    {
        Assert.True(EngineHost.StepUntil(() => ActiveScene == scene, maxFrames), $"still in {ActiveScene}, expected {scene}");
    }

    public static T Find<T>() where T : UnityEngine.Object
    {
        return UnityEngine.Object.FindObjectOfType<T>();
    }
}
