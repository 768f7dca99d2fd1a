using UnityEngine;
using UnityEngine.UI;
using System.Diagnostics;

public class HelpInfoThing : MonoBehaviour
{
    public Button helpButton;

    void Start()
    {
        helpButton.onClick.AddListener(OpenHelpFile);
    }

    void OpenHelpFile()
    {
        // In builds dataPath is the game's data folder, so ".." points to the folder beside it.
        string filePath = System.IO.Path.Combine(Application.dataPath, "..", "How To Play!.txt");

        // Open the file with the system's default application for text files
        Process.Start(filePath);
    }

}
