using System.Linq;
using UnityEngine;
using Xunit;

// The engine stand-in is static: the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts the engine anew with no prefs and a fixed seed, at the example's main menu.</summary>
public abstract class SceneTest
{
    protected SceneTest()
    {
        Frame.Reset();
        PlayerPrefs.DeleteAll();
        Random.InitState(7);
        Play.Start();
    }

    /// <summary>Carries out the example's commands in turn and returns the last report.</summary>
    protected static string Run(params string[] commands)
    {
        string report = null;
        foreach (string command in commands) report = Play.Run(command);
        return report;
    }

    protected static T Get<T>() where T : Object => Object.FindObjectsOfType<T>().First();

    protected static GameObject Find(string name) => GameObject.Find(name);
}
