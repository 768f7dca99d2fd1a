/*
 * Drives the dusekkar and twotime survivors through command runs, checking speeds, status effects,
 * cooldown texts, NPC agents and camera height after each wait. Agent reads whether an NPC's
 * NavMeshAgent is enabled, which these tests use to tell a frozen NPC from a free one. Blood reads
 * whether the NPC's Blood child is active.
 */
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;
using Xunit;

public class DusekkarTwotimeTests : SceneTest
{
    static bool Agent(string npc) => Find(npc).GetComponent<NavMeshAgent>().enabled;

    static bool Blood(string npc) => Find(npc).transform.Find("Blood").gameObject.activeSelf;

    [Fact]
    public void SpawnProtectionCastsThenShieldsWithLoopingMagic()
    {
        Assert.Contains("sounds: cast", Run("dusekkar", "play", "q"));
        Assert.Equal(("30", (6f, 12f)), (Text("SpawnProtection cooldownText"), Speeds));
        Run("wait 1");
        AudioSource source = Find("SpawnProtection audioSource").GetComponent<AudioSource>();
        Assert.Equal(((10f, 16f), true, true, "magic", true, true),
            (Speeds, On("SpawnProtection StatusEffect"), Player.slateskin, source.clip.name, source.loop, source.isPlaying));
        Run("wait 3.4");
        Assert.True(source.isPlaying);
        Assert.Contains("sounds: breakk", Run("wait 0.2"));
        // When the shield breaks the cooldown still reads 30; it counts down only afterwards,
        // showing 29 a second later.
        Assert.Equal((false, false, null, false, "30"), (On("SpawnProtection StatusEffect"), Player.slateskin, source.clip, source.loop, Text("SpawnProtection cooldownText")));
        Run("wait 1");
        Assert.Equal("29", Text("SpawnProtection cooldownText"));
    }

    [Fact]
    public void PlasmaBeamFreezesTheFirstNpcOnTheLine()
    {
        Assert.Contains("sounds: beam", Run("dusekkar", "play", "e"));
        Assert.Equal(("30", (6f, 12f)), (Text("PlasmaBeam cooldownText"), Speeds));
        Run("wait 1");
        // Only Baldi, the first NPC on the line, is frozen; the principal's agent stays on.
        Assert.Equal(((10f, 16f), false, true), (Speeds, Agent("Baldi"), Agent("Principal of the Thing")));
        Run("wait 2.9");
        // While Baldi is frozen, the beam's cooldown is held at 30.
        Assert.Equal((false, "30"), (Agent("Baldi"), Text("PlasmaBeam cooldownText")));
        Run("wait 0.2");
        Assert.True(Agent("Baldi"));
    }

    [Fact]
    public void DusekkarRefusesDuringCooldownsAndCountsAtOnceWithNothingHit()
    {
        // Facing away, the beam hits nothing, so its cooldown starts at once and reads 29 two
        // seconds later.
        Run("dusekkar", "play", "turn 90", "e", "wait 2");
        Assert.Equal("29", Text("PlasmaBeam cooldownText"));
        Run("q", "wait 6");
        // Both keys are refused during their cooldowns, with no sound and no slowdown.
        Assert.DoesNotContain("sounds:", Run("q", "e"));
        Assert.Equal((10f, "29", "23"), (Player.walkSpeed, Text("SpawnProtection cooldownText"), Text("PlasmaBeam cooldownText")));
    }

    [Fact]
    public void DaggerRewardsAndSlows()
    {
        Run("twotime", "play");
        Player.jumpRope = true;
        Run("q");
        Assert.Equal(((5f, 11f), "30"), (Speeds, Text("Dagger cooldownText")));
        Assert.Contains("sounds: DaggerSound", Run("wait 0.3"));
        FirstPrizeScript prize = Get<FirstPrizeScript>();
        // The stab gives 25 oblation and 110 stamina, and sets Baldi to 60, Playtime to 16, Arts
        // and Crafters to 8 and a crazy 1st Prize to 4 and 80.
        Assert.Equal((25, 110f, 60f, true), (Get<Dagger>().Oblation, Player.stamina, Get<BaldiScript>().speed, Agent("Baldi")));
        Assert.Equal((16f, 8f, 4f, 80f, true), (Find("Playtime").GetComponent<NavMeshAgent>().speed, Find("Arts and Crafters").GetComponent<NavMeshAgent>().speed, prize.normSpeed, prize.runSpeed, prize.crazy));
        Assert.Equal(("stab", 4f, false, true, true), (Player.guiltType, Player.guilt, Player.jumpRope, Get<PlaytimeScript>().disappointed, Blood("Baldi")));
        Run("wait 1.2");
        Assert.Equal((10f, 16f), Speeds);
        Run("wait 0.8");
        Assert.False(Blood("Baldi"));
        Run("wait 10");
        Assert.Equal((75f, 20f, 5f), (Get<BaldiScript>().speed, Find("Playtime").GetComponent<NavMeshAgent>().speed, prize.normSpeed));

        // A stab facing away adds 35, taking Oblation to 60, and disables Baldi's agent until 3.5
        // s later.
        Run("wait 18", "turn 180", "q", "wait 0.3");
        Assert.Equal((60, 130f, 75f, false), (Get<Dagger>().Oblation, Player.stamina, Get<BaldiScript>().speed, Agent("Baldi")));
        Run("wait 3.5");
        Assert.True(Agent("Baldi"));
    }

    [Fact]
    public void OblationMeterShowsEachChangeAndCompletes()
    {
        Run("twotime", "play", "turn 180", "q", "wait 0.4");
        Assert.Equal((35f, true, false), (Get<Slider>().value, On("Oblation Meter"), On("Oblation CompletedMeter")));
        Run("wait 5");
        Assert.False(On("Oblation Slider"));
        // Three stabs of 35 pass 100, so the slider shows 100, the completed meter replaces the
        // normal one and respawnAcquired is set.
        Run("wait 25", "q", "wait 0.4", "wait 30", "q", "wait 0.4");
        Assert.Equal((100f, true, false, true), (Get<Slider>().value, On("Oblation CompletedMeter"), On("Oblation Meter"), Get<OblationScript>().respawnAcquired));
        Run("wait 5");
        Assert.Equal((false, false), (On("Oblation Slider"), On("Oblation CompletedMeter")));
    }

    [Fact]
    public void CrouchCostsMoreTheLongerItLasts()
    {
        Assert.Contains("sounds: crouch", Run("twotime", "play", "e"));
        Assert.Equal((-1f, (6f, 12f), true, true, "00:10", "35"),
            (Get<CameraScript>().offset.y, Speeds, Player.inChalkEraser, On("Crouch StatusEffect"), Text("Crouch Timer"), Text("Crouch cooldownText")));
        Run("wait 4");
        Assert.Contains("sounds: getUp", Run("e"));
        // Getting up after 4 s leaves a 42 s cooldown, while staying down the full 10 s leaves 50.
        Assert.Equal((1f, (10f, 16f), false, false, "42"), (Get<CameraScript>().offset.y, Speeds, Player.inChalkEraser, On("Crouch StatusEffect"), Text("Crouch cooldownText")));
        Run("wait 42", "e", "wait 10.1");
        Assert.Equal((1f, "50"), (Get<CameraScript>().offset.y, Text("Crouch cooldownText")));
        // A stab pressed just before crouching still lands, and it stands the player back up.
        Run("wait 50", "q", "e");
        Assert.Equal(-1f, Get<CameraScript>().offset.y);
        Assert.Contains("sounds: DaggerSound, getUp", Run("wait 0.3"));
        Assert.Equal(1f, Get<CameraScript>().offset.y);
    }

    [Fact]
    public void RitualRaisesTheSpawnOnce()
    {
        Assert.Contains("sounds: ritualSound", Run("twotime", "play", "walk 3", "r"));
        // The ritual lowers the camera to -2 and stops the player for two seconds.
        Assert.Equal((-2f, (0f, 0f)), (Get<CameraScript>().offset.y, Speeds));
        Run("wait 2");
        Transform spawn = Find("Ritual Spawn").transform;
        // The spawn rises at (0, -0.9, 3), below where the player stood after walking 3, and keeps
        // turning; a second r is silent.
        Assert.Equal((1f, (10f, 16f), new Vector3(0, -0.9f, 3), Color.black), (Get<CameraScript>().offset.y, Speeds, spawn.position, Find("Ritual").GetComponent<Image>().color));
        Vector3 up = spawn.up;
        Run("wait 1");
        Assert.NotEqual(up, spawn.up);
        Assert.DoesNotContain("sounds:", Run("r"));
    }

    [Fact]
    public void TwotimeRefusesKeysWhileCrouchedStabbingOrInRitual()
    {
        Run("twotime", "play", "e", "q");
        // While crouched, the dagger is refused and the crouch speed of 6 remains.
        Assert.Equal(("", 6f), (Text("Dagger cooldownText"), Player.walkSpeed));
        Run("r");
        Assert.False(On("Ritual Spawn"));
        Run("e", "wait 50", "r", "e", "q");
        // During the ritual, both crouch and dagger are refused.
        Assert.Equal((-2f, "", ""), (Get<CameraScript>().offset.y, Text("Crouch cooldownText"), Text("Dagger cooldownText")));
        Run("wait 2", "q", "wait 0.3", "e");
        Assert.Equal(1f, Get<CameraScript>().offset.y);
    }
}
