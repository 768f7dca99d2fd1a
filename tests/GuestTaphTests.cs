/*
 * Drives the guest and taph survivors through command runs, checking speeds, cooldown and timer
 * texts, NPC positions and agents, and the objects their abilities create. Npc fetches a transform
 * by name so that tests can move an NPC or check where it was left.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

public class GuestTaphTests : SceneTest
{
    static Transform Npc(string name) => Find(name).transform;

    [Fact]
    public void BlockOnBaldiArmsThePunchAndBoosts()
    {
        Run("guest", "play", "q");
        // Blocking slows the player to (2, 3.2) and sets slateskin; walking 9 into Baldi triggers
        // BlockSound.
        Assert.Equal(((2f, 3.2f), true, "45"), (Speeds, Player.slateskin, Text("Block cooldownText")));
        Assert.Contains("sounds: BlockSound", Run("walk 9"));
        Run("wait 1");
        // Touching Baldi arms the punch, lights its icon, and boosts speed to (16, 22) for two
        // seconds.
        Assert.Equal((true, Color.white, (16f, 22f), true, "00:02"),
            (Get<Block>().Punch, Find("Punch").GetComponent<Image>().color, Speeds, On("Block StatusEffect"), Text("Block Timer")));
        Run("wait 3");
        Assert.Equal(((10f, 16f), false, false), (Speeds, Player.slateskin, On("Block StatusEffect")));
    }

    [Fact]
    public void PunchStopsTheNpcsInReach()
    {
        Run("guest", "play", "q", "walk 9", "wait 1");
        Player.jumpRope = true;
        Assert.Contains("sounds: windupSound", Run("r"));
        // The windup stops the player, shows a 3 s cooldown and spends the armed punch.
        Assert.Equal(((0f, 0f), "3", false), (Speeds, Text("Punch cooldownText"), Get<Block>().Punch));
        string punch = Run("wait 0.8");
        Assert.Contains("sounds: ohhh, punchSound\n", punch);
        Assert.Equal(new[] { false, false, false, true, true, true }, Agents);
        Assert.Equal(((10f, 16f), "bully", false, true), (Speeds, Player.guiltType, Player.jumpRope, Get<PlaytimeScript>().disappointed));
        Assert.Equal(Color.black, Find("Punch").GetComponent<Image>().color);
        Run("wait 2");
        Assert.All(Agents, on => Assert.True(on));
    }

    [Fact]
    public void GuestRefusesThePunchUnlessBlockTouchedBaldi()
    {
        // Unless the block has touched Baldi, r does nothing: no cooldown and no slowdown.
        Run("guest", "play", "q", "wait 1", "r");
        Assert.Equal((false, ""), (Get<Block>().Punch, Text("Punch cooldownText")));
        Assert.Equal((10f, 16f), Speeds);
    }

    [Fact]
    public void ChargeRamsTheFirstNpcBack()
    {
        Run("guest", "play");
        Transform hitbox = Find("Charge").transform, baldi = Npc("Baldi");
        AudioSource scream = Find("Charge Scream").GetComponent<AudioSource>();
        Run("e");
        // While charging, the hitbox sits at y 0 and the scream plays; on a hit, the hitbox is
        // parked at y -20 and the scream stops.
        Assert.Equal((0f, true, true, "45"), (hitbox.position.y, scream.isPlaying, Player.charging, Text("Charge cooldownText")));
        string hit = Run("wait 0.5");
        Assert.Contains("sounds: hitSound", hit);
        Assert.Equal((-20f, false, false, false), (hitbox.position.y, scream.isPlaying, Player.charging, baldi.GetComponent<NavMeshAgent>().enabled));
        // The player stops between z 7 and 8, and Baldi lands at z 13 a moment later.
        Assert.InRange(Player.transform.position.z, 7f, 8f);
        Run("wait 0.3");
        Assert.Equal((new Vector3(0, 0, 13), true), (baldi.position, baldi.GetComponent<NavMeshAgent>().enabled));

        // A wall at z 14.5 limits the knock-back, leaving Baldi at z 14.
        var wall = new GameObject("Wall").AddComponent<BoxCollider>();
        wall.transform.position = new Vector3(0, 0, 14.5f);
        Run("wait 45", "e", "wait 1");
        Assert.Equal(new Vector3(0, 0, 14), baldi.position);
    }

    [Fact]
    public void ChargeWithNothingAheadRunsOneAndAHalfSeconds()
    {
        // With nothing ahead, the charge ends between 1.4 and 1.6 s, near x 24.
        Run("guest", "play", "turn 90", "e", "wait 1.4");
        Assert.True(Player.charging);
        Run("wait 0.2");
        Assert.Equal((false, 24f), (Player.charging, Mathf.Round(Player.transform.position.x)));
    }

    [Fact]
    public void TripwireIsLaidOnTheGridFacingARightAngle()
    {
        Run("taph", "play", "turn -100", "walk 7", "q");
        // Laying the wire stops the player and lowers the camera by 1; the wire appears between
        // 2.9 and 3.1 s.
        Assert.Equal(((0f, 0f), new Vector3(0, -1, 0), "25"), (Speeds, Get<CameraScript>().offset, Text("Tripwire cooldownText")));
        Run("wait 2.9");
        Assert.Null(Find("Tripwire(Clone)"));
        Run("wait 0.2");
        Transform wire = Find("Tripwire(Clone)").transform;
        // From a -100 degree heading, the wire faces (-1, 0, 0), a right angle, and sits at (-5,
        // 0, 0).
        Assert.Equal((new Vector3(-5, 0, 0), new Vector3(-1, 0, 0)), (wire.position, wire.forward));
        Assert.Equal(((10f, 16f), new Vector3(0, 1, 0), "22"), (Speeds, Get<CameraScript>().offset, Text("Tripwire cooldownText")));
    }

    [Fact]
    public void TripwireSlowsTheFirstNpcThrough()
    {
        Run("taph", "play");
        // Speeds are first set to 1, yet the slowed and restored values below, such as Baldi's 60
        // and 75, are fixed numbers rather than scaled from that 1.
        foreach (NavMeshAgent agent in Object.FindObjectsOfType<NavMeshAgent>()) agent.speed = 1;
        Get<BaldiScript>().speed = 1;
        FirstPrizeScript prize = Get<FirstPrizeScript>();
        prize.normSpeed = prize.runSpeed = 1;
        float Agent(string name) => Npc(name).GetComponent<NavMeshAgent>().speed;
        var cases = new (string npc, System.Func<object> state, object first, object then)[]
        {
            ("Baldi", () => (Get<BaldiScript>().speed, On("baldi Tracker")), (60f, true), (75f, true)),
            ("Principal of the Thing", () => Agent("Principal of the Thing"), 14f, 18f),
            ("Playtime", () => Agent("Playtime"), 16f, 20f),
            ("Gotta Sweep", () => Agent("Gotta Sweep"), 40f, 50f),
            ("1st Prize", () => (prize.normSpeed, prize.runSpeed), (4f, 80f), (5f, 100f)),
            ("Arts and Crafters", () => On("crafters Tracker"), true, true),
        };
        foreach (var (npc, state, first, then) in cases)
        {
            // Each case waits out the cooldown and lays a wire, then moves the NPC to the origin
            // for 0.1 s and back. It checks the slowed state, and 4 s later the restored one.
            Run("wait 18", "q", "wait 3");
            Vector3 home = Npc(npc).position;
            Npc(npc).position = Vector3.zero;
            Run("wait 0.1");
            Npc(npc).position = home;
            Assert.Equal(first, state());
            Run("wait 4");
            Assert.Equal(then, state());
        }
        Assert.Equal((75f, false), (Get<BaldiScript>().speed, On("baldi Tracker")));
        // Laid 25.2 s apart, four would still stand: the oldest is removed at the fourth.
        Assert.Equal(3, Object.FindObjectsOfType<TripwireScript>().Length);

        // Renamed Bob, Baldi trips the wire without being slowed. Renamed back, he stays at speed
        // 1 with no tracker, since the wire was taken by the first NPC through.
        Find("Baldi").name = "Bob";
        Get<BaldiScript>().speed = 1;
        Run("wait 25", "q", "wait 3");
        Npc("Bob").position = Vector3.zero;
        Run("wait 0.1");
        Npc("Bob").name = "Baldi";
        Run("wait 0.1");
        Assert.Equal((1f, false), (Get<BaldiScript>().speed, On("baldi Tracker")));
        Run("wait 80");
        Assert.Empty(Object.FindObjectsOfType<TripwireScript>());
    }

    [Fact]
    public void TripmineSubspacesNearbyNpcs()
    {
        Run("taph", "play");
        Transform baldi = Npc("Baldi");
        // The mine appears at (0, 1, 5) and explodes 0.1 s later, subspacing nearby NPCs and
        // moving Baldi.
        Assert.Contains("Tripmine(Clone) at (0, 1, 5)", Run("e"));
        Assert.Equal(((5f, 11f), "40"), (Speeds, Text("Subspace cooldownText")));
        Assert.Contains("sounds: Explosion", Run("wait 0.1"));
        Assert.Equal((false, true), (On("Sprite"), On("BrightPink")));
        Assert.All(Object.FindObjectsOfType<SubspacedScript>(), s => Assert.True(s.enabled));
        Vector3 start = baldi.position;
        Run("wait 1.4");
        Assert.Equal((false, true), (On("BrightPink"), On("Pink")));
        Assert.NotEqual(start, baldi.position);
        Run("wait 2.6");
        // By 4.1 s speeds are back, and by 8.2 s subspacing has ended and the mine has stopped.
        Assert.Equal(((10f, 16f), "36"), (Speeds, Text("Subspace cooldownText")));
        Run("wait 4.1");
        Assert.All(Object.FindObjectsOfType<SubspacedScript>(), s => Assert.False(s.enabled));
        Assert.Null(Find("Mine"));
        Assert.Equal(0, Find("Tripmine(Clone)").GetComponent<Rigidbody>().velocity.magnitude);
    }

    [Fact]
    public void TripmineWithNoNpcNearRevealsThenExplodes()
    {
        Run("taph", "play");
        // With every agent moved to z 500, the mine sends Reveal three times over 51 s, counted by
        // splitting, then explodes without subspacing anyone.
        foreach (NavMeshAgent agent in Object.FindObjectsOfType<NavMeshAgent>()) agent.transform.position = new Vector3(0, 0, 500);
        Run("e");
        string reports = string.Join("\n", Enumerable.Range(0, 51).Select(_ => Run("wait 1")));
        Assert.Equal(3, reports.Split("Reveal").Length - 1);
        Assert.Contains("sounds: Explosion", reports);
        Assert.All(Object.FindObjectsOfType<SubspacedScript>(), s => Assert.False(s.enabled));
        Run("wait 2.1");
        Assert.Null(Find("Tripmine(Clone)"));
    }
}
