// Unity's part: builds the game's three scenes in code, with the scripts wired as the inspector
// would. Scene files are not written; art is a blank sprite or clip.
using System;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Builds the three scenes in code; GameScene stores its key objects in static fields so that Wire,
/// called afterwards, can hand them to each ability script.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Each name serves as a menu object name, as a command in Play, and, with "Progression" added,
    /// as a PlayerPrefs key; the order is the order the menu is built in.
    /// </summary>
    public static readonly string[] Survivors = { "noob", "elliot", "shedletsky", "builderman", "chance", "007n7", "guest", "taph", "dusekkar", "twotime" };

    // What the game scene's abilities are wired to.
    static GameObject player, cam, baldi;
    static PlayerScript ps;
    static CameraScript cs;
    static BaldiScript bs;
    static PlaytimeScript playtime;
    static FirstPrizeScript prize;

    /// <summary>
    /// Play passes these names to LoadScene; a lookup matches them regardless of case.
    /// </summary>
    public static void Register()
    {
        SceneManager.Register("mainmenu", MainMenuScene);
        SceneManager.Register("game", GameScene);
        SceneManager.Register("Win", WinScene);
    }

    /// <summary>
    /// The menu gets prefs helpers, one select button and one progress text per survivor, a random
    /// pick, the volume slider, a randomized head and help.
    /// </summary>
    static void MainMenuScene()
    {
        Add<SurvivorPref>("SurvivorPref");
        Add<ProgressPrefs>("ProgressPrefs");
        foreach (string survivor in Survivors)
        {
            var select = Add<SurvivorSelect>(survivor);
            select.survivorName = survivor;
            select.gameObject.AddComponent<Button>().onClick.AddListener(select.ChangeSurvivor);
            var progress = Add<TextMeshProUGUI>(survivor + " Progress");
            // Set also reaches non-public fields, so the key can be given whatever access the
            // field has.
            Set(progress.gameObject.AddComponent<ProgressShower>(), "playerPrefKey", survivor + "Progression");
        }
        var random = Add<SurvivorSelectRandom>("Random");
        random.survivorNames = Survivors;
        random.gameObject.AddComponent<Button>().onClick.AddListener(random.ChangeSurvivor);
        var slider = Add<SliderCustom>("Volume Slider");
        // Stored volume runs 0 to 1 and the slider 0 to 10: a stored 0.5 shows as 5, and an unset
        // value shows as 10.
        slider.value = PlayerPrefs.GetFloat("MusVolume", 1f) * 10f;
        Add<MusicVolume>("MusicVolume").slider = slider;
        var head = Add<Image>("Head");
        // Three blank sprites named Head1 to Head3 for the randomizer to pick from.
        head.gameObject.AddComponent<HeadRandomizer>().sprites = new[] { new Sprite("Head1"), new Sprite("Head2"), new Sprite("Head3") };
        var help = Add<Button>("Help");
        help.gameObject.AddComponent<HelpInfoThing>().helpButton = help;
    }

    /// <summary>
    /// The order matters: the player, camera and NPCs fill the static fields before any ability is
    /// wired, since Wire reads them.
    /// </summary>
    static void GameScene()
    {
        player = Make("Player");
        player.tag = "Player";
        // A box 2 high centred 1 above the origin spans from the feet at y 0 up to y 2.
        Box(player, 1, 2, 1, 1);
        ps = player.AddComponent<PlayerScript>();
        // The camera is a child at local (0,1,0), so it moves with the player.
        cam = Make("Camera", player, 0, 1, 0);
        cam.tag = "MainCamera";
        cam.AddComponent<Camera>();
        cs = cam.AddComponent<CameraScript>();
        cs.player = player;

        // Npc places each NPC at (x, 0, z) facing the origin, where the player starts; the last
        // argument is its agent speed.
        baldi = Npc("Baldi", 0, 10, 75f);
        bs = baldi.AddComponent<BaldiScript>();
        Npc("Principal of the Thing", -8, 5, 18f);
        // Only Playtime and 1st Prize get host scripts, and those are kept for Wire.
        playtime = Npc("Playtime", 8, 5, 20f).AddComponent<PlaytimeScript>();
        Npc("Gotta Sweep", -8, -5, 50f);
        prize = Npc("1st Prize", 8, -5, 5f).AddComponent<FirstPrizeScript>();
        Npc("Arts and Crafters", 0, -10, 10f);

        var gc = Add<GameControllerScript>("GameController");
        // Doors at x = -20 and x = 20, both handed to ChaseTheme below.
        var doors = new[] { Door(-20), Door(20) };
        var window = Make("Window", null, 0, 0, 40);
        window.tag = "Window";
        Box(window, 4, 4, 0.2f, 2);
        window.AddComponent<WindowScript>();
        // A floor 1 thick centred at y -0.5 puts its top at y 0, level with the player's feet.
        var floor = Make("Floor", null, 0, -0.5f, 0);
        floor.layer = LayerMask.NameToLayer("Floor");
        Box(floor, 200, 1, 200);

        // A single music source is shared by MusicVolumeScript and ChaseTheme.
        var source = Add<AudioSource>("Music");
        source.gameObject.AddComponent<MusicVolumeScript>().audioSource = source;
        var chase = source.gameObject.AddComponent<ChaseTheme>();
        chase.doors = doors;
        chase.Baldi = baldi;
        chase.Player = player;
        chase.baldiScript = chase.BS = bs;
        chase.playerScript = ps;
        chase.gameController = gc;
        chase.audioSource = source;
        // AudioSource.isPlaying ends a non-looping clip after its length, so these lengths (60 s
        // for each layer, 170 s for Finale) decide when each clip counts as finished.
        chase.Layer1 = new AudioClip("Layer1", 60f);
        chase.Layer2 = new AudioClip("Layer2", 60f);
        chase.Layer3 = new AudioClip("Layer3", 60f);
        chase.ChaseLayer = new AudioClip("ChaseLayer", 60f);
        chase.Finale = new AudioClip("Finale", 170f);
        chase.Timer = Add<TextMeshProUGUI>("Finale Timer", source.gameObject);
        // Set also reaches a non-public gameController field.
        Set(Add<ProgressCounter>("ProgressCounter"), "gameController", gc);

        // Prefabs wait under an inactive holder until Instantiate makes a live copy.
        var prefabs = Make("Prefabs");
        prefabs.SetActive(false);
        // Each panel is assigned to its survivor's field on ShowAbilities; Ability puts every
        // ability object under its panel.
        var show = Add<ShowAbilities>("ShowAbilities");

        show.noobAbilities = Make("noob Abilities");
        Ability<BloxyCola>(show.noobAbilities, "BloxyCola");
        Ability<Slateskin>(show.noobAbilities, "Slateskin");
        Ability<Ghostburger>(show.noobAbilities, "Ghostburger");

        show.elliotAbilities = Make("elliot Abilities");
        var pizza = Make("Pizza", prefabs);
        // The pizza's box is a trigger, and its rigidbody has a drag of 2.
        Box(pizza, 1, 1, 1, 0, true);
        pizza.AddComponent<Rigidbody>().drag = 2f;
        pizza.AddComponent<PizzaScript>();
        Ability<Pizza>(show.elliotAbilities, "Pizza").pizzaPrefab = pizza;
        Ability<Rush>(show.elliotAbilities, "Rush");

        show.shedletskyAbilities = Make("shedletsky Abilities");
        Ability<Sword>(show.shedletskyAbilities, "Sword");
        Ability<Chicken>(show.shedletskyAbilities, "Chicken");

        show.buildermanAbilities = Make("builderman Abilities");
        var sentry = Ability<SentryScript>(show.buildermanAbilities, "Sentry");
        // This source is added after Ability has already run Wire, so Wire gives it to no field.
        sentry.gameObject.AddComponent<AudioSource>();
        // The sentry sits at x = 3 and the dispenser at x = -3, on either side of the origin.
        sentry.transform.position = new Vector3(3, 0, 0);
        Ability<DispenserScript>(show.buildermanAbilities, "Dispenser").transform.position = new Vector3(-3, 0, 0);

        show.chanceAbilities = Make("chance Abilities");
        var coin = Ability<CoinFlip>(show.chanceAbilities, "CoinFlip");
        // OneShot, Reroll and HatFix get an icon Image and all share the one CoinFlip; HatFix also
        // gets OneShot.
        var oneShot = Ability<OneShot>(show.chanceAbilities, "OneShot", true);
        oneShot.coinFlipScript = coin;
        oneShot.isFixed = true;
        Ability<Reroll>(show.chanceAbilities, "Reroll", true).coinFlipScript = coin;
        var hatFix = Ability<HatFix>(show.chanceAbilities, "HatFix", true);
        hatFix.coinFlipScript = coin;
        hatFix.oneShotScript = oneShot;
        Ability<UNPREDICTABLE_FATE>(show.chanceAbilities, "UNPREDICTABLE_FATE");

        // The 007n7 panel has no abilities.
        show.double_o_sevenAbilities = Make("007n7 Abilities");

        // Guest's panel goes with the player, so the charge hitbox in it moves with the player.
        show.guestAbilites = Make("guest Abilities", player);
        var block = Ability<Block>(show.guestAbilites, "Block");
        var punch = Ability<Punch>(show.guestAbilites, "Punch", true);
        punch.blockScript = block;
        // Punch reads the Image that Ability added because icon is true.
        punch.punchImage = punch.GetComponent<Image>();
        var charge = Ability<Charge>(show.guestAbilites, "Charge");
        // Placed at local (0,-20,1) under the guest panel, which is a child of the player.
        charge.transform.localPosition = new Vector3(0, -20, 1);
        charge.ChargeHitbox = charge.gameObject;
        Box(charge.gameObject, 2, 2, 2, 1, true);
        // Wire runs again for the hitbox script, with "ChargeBox" as the prefix for anything it
        // creates.
        Wire(charge.gameObject.AddComponent<ChargeBoxScript>(), "ChargeBox");

        show.taphAbilites = Make("taph Abilities");
        var wire = Make("Tripwire", prefabs);
        Box(wire, 5, 2, 0.5f, 1, true);
        var trap = wire.AddComponent<TripwireScript>();
        foreach (string field in new[] { "baldi", "principal", "playtime", "sweep", "prize", "crafters" })
            Set(trap, field + "Tracker", Effect(field + " Tracker", show.taphAbilites));
        Ability<Tripwire>(show.taphAbilites, "Tripwire").tripwirePrefab = wire;
        var mine = Make("Tripmine", prefabs);
        // The rigidbody sits on the prefab root, and the scripted box sits on its child "Mine".
        mine.AddComponent<Rigidbody>().drag = 2f;
        var core = Make("Mine", mine);
        Box(core, 1, 2, 1);
        var tripmine = core.AddComponent<TripmineScript>();
        Wire(tripmine, "Tripmine");
        tripmine.Sprite = Make("Sprite", core);
        tripmine.BrightPink = Effect("BrightPink", core);
        // Both BrightPink and Pink end in "Pink", so Report lists each of them.
        tripmine.Pink = Effect("Pink", core);
        Ability<Subspace>(show.taphAbilites, "Subspace").tripminePrefab = mine;

        show.dusekkarAbilites = Make("dusekkar Abilities");
        Ability<SpawnProtection>(show.dusekkarAbilites, "SpawnProtection");
        Ability<PlasmaBeam>(show.dusekkarAbilites, "PlasmaBeam");

        show.twotimeAbilities = Make("twotime Abilities");
        var dagger = Ability<Dagger>(show.twotimeAbilities, "Dagger");
        var crouch = Ability<Crouch>(show.twotimeAbilities, "Crouch");
        // Crouch's two fields and Ritual's daggerSource take the source Dagger was given, so all
        // three play through it.
        crouch.daggerSource = crouch.daggerAudioSource = dagger.audioSource;
        var ritual = Ability<Ritual>(show.twotimeAbilities, "Ritual", true);
        ritual.daggerSource = dagger.audioSource;
        ritual.spawn = Effect("Ritual Spawn", show.twotimeAbilities);
        // The spawn's parent panel sits at the origin, so this puts it 0.9 below the origin.
        ritual.spawn.transform.position = new Vector3(0, -0.9f, 0);
        ritual.spawn.AddComponent<SpawnSpin>();
        var oblation = Ability<OblationScript>(show.twotimeAbilities, "Oblation");
        oblation.dagger = dagger;
        // The slider and both meters are children of the Oblation object.
        oblation.slider = Add<Slider>("Oblation Slider", oblation.gameObject);
        oblation.Meter = Effect("Oblation Meter", oblation.gameObject);
        oblation.completedMeter = Effect("Oblation CompletedMeter", oblation.gameObject);
    }

    static void WinScene()
    {
        var win = Add<Win>("Win");
        win.rawImage = Add<RawImage>("Win Image");
        win.rawImage.texture = new Texture2D("blank");
        // Every public Sprite field of Win gets a blank sprite named after that field.
        foreach (FieldInfo f in typeof(Win).GetFields().Where(f => f.FieldType == typeof(Sprite))) f.SetValue(win, new Sprite(f.Name));
    }

    static GameObject Make(string name, GameObject parent = null, float x = 0, float y = 0, float z = 0)
    {
        var o = new GameObject(name);
        // A null parent leaves the object at the root, where the local position below is also its
        // world position.
        o.transform.parent = parent?.transform;
        o.transform.localPosition = new Vector3(x, y, z);
        return o;
    }

    /// <summary>
    /// Makes a new object and adds a single component of type T to it.
    /// </summary>
    static T Add<T>(string name, GameObject parent = null) where T : Component, new() => Make(name, parent).AddComponent<T>();

    /// <summary>An inactive object, such as a status effect, that a script shows.</summary>
    static GameObject Effect(string name, GameObject parent)
    {
        var o = Make(name, parent);
        // Created inactive; the game's scripts turn it on.
        o.SetActive(false);
        return o;
    }

    static void Box(GameObject o, float x, float y, float z, float centerY = 0, bool trigger = false)
    {
        var box = o.AddComponent<BoxCollider>();
        // The size is the full width, height and depth; centerY only raises the box, so a height
        // of 2 with centerY 1 rests on y 0.
        box.size = new Vector3(x, y, z);
        box.center = new Vector3(0, centerY, 0);
        box.isTrigger = trigger;
    }

    /// <summary>An NPC facing the player, with its agent, a disabled SubspacedScript and hidden blood.</summary>
    static GameObject Npc(string name, float x, float z, float speed)
    {
        var npc = Make(name, null, x, 0, z);
        npc.tag = "NPC";
        // Faces the origin: Baldi at (0,10) looks along (0,0,-10). A point exactly at the origin
        // would give a zero direction.
        npc.transform.rotation = Quaternion.LookRotation(new Vector3(-x, 0, -z));
        Box(npc, 1, 2, 1, 1);
        npc.AddComponent<NavMeshAgent>().speed = speed;
        // Added disabled; Report lists the agent as subspaced only once it is enabled.
        npc.AddComponent<SubspacedScript>().enabled = false;
        // Every NPC gets an inactive child named Blood.
        Effect("Blood", npc);
        return npc;
    }

    static SwingingDoorScript Door(float x)
    {
        // Each door is a child of its own "Doors" object placed at x.
        var door = Add<SwingingDoorScript>("Door", Make("Doors", null, x, 0, 0));
        Box(door.gameObject, 4, 4, 0.5f, 2);
        // The door's collider starts disabled.
        door.GetComponent<BoxCollider>().enabled = false;
        return door;
    }

    static T Ability<T>(GameObject panel, string name, bool icon = false) where T : MonoBehaviour, new()
    {
        var o = Make(name, panel);
        // With icon set, the Image is added before the script.
        if (icon) o.AddComponent<Image>();
        // The ability's name becomes the prefix of every object Wire creates for it.
        return Wire(o.AddComponent<T>(), name);
    }

    /// <summary>Fills the script's public fields by type, as the inspector would: the player, its
    /// camera, the NPCs, and a text, source, clip or status effect of its own.</summary>
    static T Wire<T>(T script, string name) where T : MonoBehaviour
    {
        // DeclaredOnly skips inherited fields, so only fields declared on T itself are filled.
        foreach (FieldInfo f in typeof(T).GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
        {
            Type t = f.FieldType;
            // A created child is named with the ability name and the field name, as in "Dagger
            // audioSource".
            string label = name + " " + f.Name;
            // The first matching case wins; a GameObject field is matched by its name, and any
            // other type is left alone.
            object value =
                t == typeof(PlayerScript) ? ps :
                t == typeof(CameraScript) ? cs :
                t == typeof(BaldiScript) ? bs :
                t == typeof(PlaytimeScript) ? playtime :
                t == typeof(FirstPrizeScript) ? prize :
                t == typeof(TextMeshProUGUI) ? Add<TextMeshProUGUI>(label, script.gameObject) :
                t == typeof(AudioClip) ? new AudioClip(f.Name, 1f) :
                t == typeof(AudioSource) ? Source(label, script.gameObject, f.Name) :
                t == typeof(Transform) ? (f.Name.Contains("Camera") ? cam : player).transform :
                t != typeof(GameObject) ? null :
                f.Name.Equals("StatusEffect", StringComparison.OrdinalIgnoreCase) ? Effect(name + " StatusEffect", script.gameObject) :
                f.Name == "Player" ? player :
                f.Name == "Baldi" || f.Name == "baldiObject" ? baldi : (object)null;
            // A null result leaves the field with the value it already had.
            if (value != null) f.SetValue(script, value);
        }
        return script;
    }

    static AudioSource Source(string name, GameObject parent, string clip)
    {
        var source = Add<AudioSource>(name, parent);
        // A field named audioSource gets a source with no clip; any other name gets a 1-second
        // clip named after the field.
        if (clip != "audioSource") source.clip = new AudioClip(clip, 1f);
        return source;
    }

    /// <summary>Sets a field, public or private, as the inspector would.</summary>
    static void Set(object target, string field, object value) =>
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);
}
