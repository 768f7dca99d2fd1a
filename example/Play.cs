// The start: loads the main menu, then reads one command a line from standard input and prints,
// after each, what a player would see and hear.
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using TMPro;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

/// <summary>
/// Drives the game from text: each command acts on the live scene, advances frames as the command
/// needs, and returns a report of what is on screen and what was heard.
/// </summary>
public static class Play
{
    public static void Main()
    {
        Start();
        Console.WriteLine(Report());
        // Each input line is echoed after "> " and followed by its report; the loop ends when
        // standard input closes and ReadLine returns null.
        for (string line; (line = Console.ReadLine()) != null;) Console.WriteLine("> " + line + "\n" + Run(line));
    }

    /// <summary>Registers the scenes and loads the main menu.</summary>
    public static void Start()
    {
        // Registration must come before any LoadScene, because loading looks the name up among the
        // registered builders and only logs an error for an unknown one.
        Scenes.Register();
        // LoadScene only marks the scene as pending; nothing is built until the next Frame.Step.
        SceneManager.LoadScene("mainmenu");
        // This step builds the menu at its start, then runs Start and Update of its scripts once,
        // so the first report already shows the menu.
        Frame.Step();
    }

    /// <summary>Carries out one command, then reports.</summary>
    public static string Run(string command)
    {
        // Empty entries are dropped, so "  turn   90" gives the verb "turn" and the number 90; an
        // empty line gives the verb "", which no branch takes.
        string[] words = command.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        string verb = words.FirstOrDefault() ?? "";
        // The second word is read with a dot decimal whatever the locale; if it is missing or not
        // a number, n stays 0, so "wait" alone runs no frame and "turn" alone turns by 0.
        float.TryParse(words.Skip(1).FirstOrDefault(), NumberStyles.Float, CultureInfo.InvariantCulture, out float n);
        // activeScene holds the registered spelling of the name, so these exact comparisons hold
        // even when LoadScene was given another case.
        bool menu = SceneManager.activeScene == "mainmenu", game = SceneManager.activeScene == "game";
        // Null outside the game scene; only the game branches "turn" and "walk" use it.
        Transform player = GameObject.Find("Player")?.transform;
        // A key's index here is cast to KeyCode, so this order must match the enum: "q" gives
        // KeyCode.Q (0) and "t" gives KeyCode.T (3).
        var keys = new[] { "q", "e", "r", "t" };
        // A survivor name finds the menu object of that name, and "random" and "help" find the
        // objects named Random and Help; invoking onClick runs their listeners as a click would.
        if (menu && (Scenes.Survivors.Contains(verb) || verb == "random" || verb == "help"))
            GameObject.Find(verb == "random" ? "Random" : verb == "help" ? "Help" : verb).GetComponent<Button>().onClick.Invoke();
        else if (menu && verb == "volume") Find<SliderCustom>().value = n;
        else if (menu && verb == "play") SceneManager.LoadScene("game");
        else if (game && keys.Contains(verb)) Frame.Press((KeyCode)Array.IndexOf(keys, verb));
        else if (game && verb == "turn") player.Rotate(0, n, 0);
        else if (game && verb == "notebooks") Find<GameControllerScript>().notebooks = (int)n;
        else if (game && verb == "exits") Find<GameControllerScript>().exitsReached = (int)n;
        else if (game && verb == "win") SceneManager.LoadScene("Win");
        else if (verb == "wait")
        {
            // Runs seconds divided by 1/60 frames, rounded: "wait 1.5" runs 90 frames; the extra
            // step below is skipped.
            Frame.Run(n);
            return Report();
        }
        else if (game && verb == "walk")
        {
            // The host's walking, a unit a frame at most, so triggers on the way are met.
            for (float left = n; left > 0; left--)
            {
                // The last move is the remainder: "walk 2.5" moves 1, 1, then 0.5 over three
                // frames; zero or a negative n moves nothing and runs no frame.
                player.position += player.forward * Math.Min(1, left);
                Frame.Step();
            }
            return Report();
        }
        else return $"'{command}' does nothing in {SceneManager.activeScene}";
        // Every other command gets one frame after its effect, so a pressed key is down during
        // that frame and a requested scene is loaded at its start.
        Frame.Step();
        return Report();
    }

    /// <summary>What a player would see and hear now, and the sounds started since the last report.</summary>
    public static string Report()
    {
        var r = new StringBuilder("scene: " + SceneManager.activeScene + "\n");
        // Null outside the game scene; the game block below also uses ps, because the scene that
        // builds Baldi builds the player too.
        PlayerScript ps = Find<PlayerScript>();
        if (ps != null)
            r.AppendLine(F($"player: walk {ps.walkSpeed} run {ps.runSpeed} stamina {ps.stamina}/{ps.maxStamina} slateskin {ps.slateskin} inChalkEraser {ps.inChalkEraser} charging {ps.charging} at {ps.transform.position} camera offset {Find<CameraScript>().offset}"));
        // Only texts with something written are listed; the color is named when it matches one of
        // the five in Name.
        foreach (TMP_Text t in Object.FindObjectsOfType<TMP_Text>().Where(t => t.text != "")) r.AppendLine($"text {t.name}: {t.text} ({Name(t.color)})");
        foreach (Image i in Object.FindObjectsOfType<Image>()) r.AppendLine($"image {i.name}: {(i.sprite != null ? i.sprite.name : Name(i.color))}");
        foreach (RawImage i in Object.FindObjectsOfType<RawImage>()) r.AppendLine($"image {i.name}: {i.texture?.name}");
        foreach (Slider s in Object.FindObjectsOfType<Slider>()) r.AppendLine(F($"slider {s.name}: {s.value}"));
        // The suffixes match the status effects, meters, trackers, blood, pink and spawn objects
        // that Scenes creates.
        string[] shown = { "StatusEffect", "Meter", "Tracker", "Blood", "Pink", "Spawn" };
        var on = Object.FindObjectsOfType<Transform>().Where(t => shown.Any(t.name.EndsWith))
            .Select(t => t.name == "Blood" ? t.parent.name + " Blood" : t.name).ToList();
        if (on.Count > 0) r.AppendLine("on: " + string.Join(", ", on));
        // Facing is the yaw in degrees from forward: (0,0,1) gives 0 and (1,0,0) gives 90.
        foreach (Transform t in Object.FindObjectsOfType<Transform>().Where(t => t.name.EndsWith("(Clone)")))
            r.AppendLine($"{t.name} at {t.position} facing {(Mathf.Atan2(t.forward.x, t.forward.z) * Mathf.Rad2Deg):0}");
        if (AudioSource.heard.Count > 0) r.AppendLine("sounds: " + string.Join(", ", AudioSource.heard));
        // Cleared after each report, so every report lists only the sounds started since the
        // previous one.
        AudioSource.heard.Clear();
        BaldiScript baldi = Find<BaldiScript>();
        if (baldi != null)
        {
            // Baldi's heard list is never cleared here, so each report repeats every sound Baldi
            // has heard so far.
            r.AppendLine(F($"Baldi: speed {baldi.speed} wait {baldi.baldiWait} sees player {baldi.seesPlayer}")
                + string.Concat(baldi.heard.Select(h => F($", heard {h.position} ({h.priority})"))));
            r.AppendLine("agents: " + string.Join(", ", Object.FindObjectsOfType<NavMeshAgent>()
                .Select(a => F($"{a.name} {(a.enabled ? "on" : "off")} {a.speed}") + (a.GetComponent<SubspacedScript>().enabled ? " subspaced" : ""))));
            FirstPrizeScript prize = Find<FirstPrizeScript>();
            GameControllerScript gc = Find<GameControllerScript>();
            r.AppendLine(F($"host: notebooks {gc.notebooks}/{gc.maxNotebooks} exits {gc.exitsReached}, guilt {ps.guiltType} {ps.guilt}, jump rope {ps.jumpRope}, ")
                + F($"Playtime disappointed {Find<PlaytimeScript>().disappointed}, 1st Prize {prize.normSpeed}/{prize.runSpeed} crazy {prize.crazy}, ")
                + F($"doors locked {string.Join("/", Object.FindObjectsOfType<SwingingDoorScript>().Select(d => Math.Max(0, d.lockTime).ToString("0.#", CultureInfo.InvariantCulture)))}, ")
                + $"window broken {Find<WindowScript>().broken}");
        }
        // MusVolume reads 1 until something has stored it.
        r.Append(F($"prefs: Survivor \"{PlayerPrefs.GetString("Survivor")}\" MusVolume {PlayerPrefs.GetFloat("MusVolume", 1f)}"));
        // Only survivors with non-zero progress are listed, as " noob 40%".
        foreach (string s in Scenes.Survivors.Where(s => PlayerPrefs.GetInt(s + "Progression") != 0)) r.Append(F($" {s} {PlayerPrefs.GetInt(s + "Progression")}%"));
        return r.ToString();
    }

    /// <summary>
    /// The first object of the type, or null when there is none.
    /// </summary>
    static T Find<T>() where T : Object => Object.FindObjectsOfType<T>().FirstOrDefault();

    /// <summary>
    /// Formats numbers and vectors with the invariant culture, so decimals always use a dot.
    /// </summary>
    static string F(FormattableString s) => s.ToString(CultureInfo.InvariantCulture);

    /// <summary>
    /// A color is named when its summed red, green and blue differences from a listed color are
    /// under 0.001, with alpha ignored; otherwise Color's own text is used.
    /// </summary>
    static string Name(Color c) =>
        new[] { ("white", Color.white), ("black", Color.black), ("red", Color.red), ("yellow", Color.yellow), ("green", Color.green) }
            .Where(n => Math.Abs(n.Item2.r - c.r) + Math.Abs(n.Item2.g - c.g) + Math.Abs(n.Item2.b - c.b) < 1e-3).Select(n => n.Item1).FirstOrDefault() ?? c.ToString();
}
