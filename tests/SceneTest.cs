using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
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

    /// <summary>Loads the scene, as the host would, and runs the frame that builds it.</summary>
    protected static void Load(string scene)
    {
        SceneManager.LoadScene(scene);
        Frame.Step();
    }

    protected static T Get<T>() where T : Object => Object.FindObjectsOfType<T>().First();

    protected static GameObject Find(string name) => GameObject.Find(name);

    protected static PlayerScript Player => Get<PlayerScript>();

    protected static (float, float) Speeds => (Player.walkSpeed, Player.runSpeed);

    /// <summary>Whether the object of that name is live, such as a status effect that shows.</summary>
    protected static bool On(string name) => Find(name) != null;

    protected static string Text(string name) => Find(name).GetComponent<TMPro.TMP_Text>().text;

    /// <summary>Whether each NPC's agent is on.</summary>
    protected static bool[] Agents => Object.FindObjectsOfType<UnityEngine.AI.NavMeshAgent>().Select(a => a.enabled).ToArray();
}
