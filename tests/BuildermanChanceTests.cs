/*
 * Drives the builderman and chance survivors through command runs and checks the sounds, speeds,
 * stamina, charges and texts each step leaves. Random.InitState is reseeded before each coin flip
 * or shot so that the outcome repeats. CoinFlip charges or OneShot.isFixed are set directly to
 * reach a case without playing for it.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class BuildermanChanceTests : SceneTest
{
    /// <summary>
    /// Counts the comma-separated entries that end with the name, across every "sounds:" line. For
    /// example, "sounds: alertSound, shootSound" gives 1 for each name, because the first entry
    /// still ends with alertSound.
    /// </summary>
    static int Count(string report, string sound) => report.Split('\n').Where(l => l.StartsWith("sounds:")).Sum(l => l.Split(", ").Count(s => s.EndsWith(sound)));

    [Fact]
    public void SentryTurnsToBaldiSlowsAndShootsUntilOutOfSight()
    {
        string first = Run("builderman", "play");
        Transform turret = Find("Sentry").transform, baldi = Find("Baldi").transform;
        Vector3 toBaldi = (baldi.position - turret.position).normalized;
        // Right after play, the sentry has alerted once and fired once, and Baldi runs at 73.
        Assert.Equal((1, 1, 73f), (Count(first, "alertSound"), Count(first, "shootSound"), Get<BaldiScript>().speed));
        // This dot product of the sentry's forward with the direction to Baldi rises as the sentry
        // turns toward him.
        float before = Vector3.Dot(turret.forward, toBaldi);
        Assert.Equal(2, Count(Run("wait 1"), "shootSound"));
        Assert.True(Vector3.Dot(turret.forward, toBaldi) > before);

        // At z 40 Baldi is out of range, so there are no shots and his speed returns to 75.
        baldi.position = new Vector3(0, 0, 40);
        Assert.Equal((0, 75f), (Count(Run("wait 1"), "shootSound"), Get<BaldiScript>().speed));
        baldi.position = new Vector3(0, 0, 10);
        Assert.Equal(1, Count(Run("wait 1"), "alertSound"));

        // A tagged wall with a box collider breaks the line of sight, so again there are no shots
        // and the speed stays 75.
        var wall = new GameObject("Wall") { tag = "Wall" };
        wall.transform.position = new Vector3(1.5f, 0, 5);
        wall.AddComponent<BoxCollider>().size = new Vector3(4, 4, 1);
        Assert.Equal((0, 75f), (Count(Run("wait 1"), "shootSound"), Get<BaldiScript>().speed));
    }

    [Fact]
    public void DispenserFillsStaminaOnlyNearby()
    {
        Run("builderman", "play");
        // Near the dispenser, 97 stamina fills to 100 within a second; 30 units away, 50 stays 50.
        Player.stamina = 97;
        Run("wait 1");
        Assert.Equal(100f, Player.stamina);
        Run("turn 180", "walk 30");
        Player.stamina = 50;
        Run("wait 2");
        Assert.Equal(50f, Player.stamina);
    }

    [Fact]
    public void CoinFlipsStackExhaustionOrGrantCharges()
    {
        Run("chance", "play");
        var coin = Get<CoinFlip>();
        float stamina = Player.stamina;
        Random.InitState(0);
        Assert.Contains("sounds: bad", Run("q"));
        Assert.Equal(("Exhaustion I", "00:15", "0.5", stamina - 0.5f), (Text("CoinFlip effectName"), Text("CoinFlip Timer"), Text("CoinFlip cooldownText"), Player.stamina));
        Run("q", "wait 0.5");
        Assert.Equal(stamina - 3, Player.stamina);
        // Repeating the bad flip stacks Exhaustion II, and a further 6 stamina is lost, checked to
        // 3 decimals.
        Random.InitState(0);
        Run("q", "wait 0.5");
        Assert.Equal(("Exhaustion II", "00:14"), (Text("CoinFlip effectName"), Text("CoinFlip Timer")));
        Assert.Equal(stamina - 3 - 6, Player.stamina, 3);
        Run("wait 15");
        Assert.Equal((false, ""), (On("CoinFlip StatusEffect"), Text("CoinFlip effectName")));

        Random.InitState(7);
        Assert.Contains("sounds: good", Run("q"));
        Assert.Equal((1, 1, 0), (coin.gunChance, coin.rollChance, coin.fixChance));
        // With gun and roll already at 3, the same good flip after the 0.5 s cooldown raises only
        // fixChance.
        coin.gunChance = coin.rollChance = 3;
        Random.InitState(7);
        Run("wait 0.5", "q");
        Assert.Equal((3, 3, 1), (coin.gunChance, coin.rollChance, coin.fixChance));
    }

    [Fact]
    public void OneShotShootsWhatIsOnTheLine()
    {
        Run("chance", "play");
        // Two gun charges plus the principal moved to z 20 put a second NPC on the line, and seed
        // 1 makes the shot fire.
        Get<CoinFlip>().gunChance = 2;
        Find("Principal of the Thing").transform.position = new Vector3(0, 0, 20);
        Random.InitState(1);
        Assert.Contains("sounds: windup", Run("e"));
        Assert.Equal(((5f, 11f), "40", Color.white), (Speeds, Text("OneShot cooldownText"), Find("OneShot").GetComponent<Image>().color));
        string shot = Run("wait 1");
        Assert.Contains("sounds: shoot, ohhh\n", shot);
        // After the shot gunChance has dropped from 2 to 0, and Baldi hears a noise at the origin
        // with value 8.
        Assert.Equal(((10f, 16f), 0), (Speeds, Get<CoinFlip>().gunChance));
        Assert.Equal((Vector3.zero, 8f), Get<BaldiScript>().heard.Single());
        Assert.Equal(new[] { false, false, true, true, true, true }, Agents);
        Assert.Equal(("shoot", true), (Player.guiltType, Get<WindowScript>().broken));
        Assert.Contains("on: Baldi Blood, Principal of the Thing Blood", shot);
        Run("wait 3");
        Assert.All(Agents, on => Assert.True(on));
    }

    [Fact]
    public void OneShotCanMissOrExplode()
    {
        Run("chance", "play");
        var coin = Get<CoinFlip>();
        // With one charge, seed 0 misses: the gun stays fixed and stamina stays full.
        coin.gunChance = 1;
        Random.InitState(0);
        Run("e", "wait 1");
        Assert.Equal((true, Player.maxStamina), (Get<OneShot>().isFixed, Player.stamina));
        coin.gunChance = 1;
        // Seed 2, after the 40 s cooldown, makes the gun explode, unfixing it and costing 45
        // stamina.
        Random.InitState(2);
        Run("wait 40", "e");
        Assert.Contains("sounds: explode", Run("wait 1"));
        Assert.Equal((false, Player.maxStamina - 45), (Get<OneShot>().isFixed, Player.stamina));

        coin.gunChance = 1;
        Get<OneShot>().isFixed = true;
        // With 40 stamina, the 45 that an explosion costs ends the run and the main menu loads.
        Player.stamina = 40;
        Random.InitState(2);
        Run("wait 40", "e", "wait 1.2");
        Assert.Equal("mainmenu", SceneManager.activeScene);
    }

    [Fact]
    public void RerollRollsMaxStaminaByCharges()
    {
        Run("chance", "play");
        var coin = Get<CoinFlip>();
        // Each charge count bounds the new maxStamina. A reroll spends every charge and starts a
        // 20 s cooldown, hence the 20.1 s wait before the next case.
        foreach (var (charges, low, high) in new[] { (1, 55, 92), (2, 92, 130), (3, 111, 130) })
        {
            coin.rollChance = charges;
            Assert.Contains("sounds: reroll", Run("r"));
            Assert.InRange(Player.maxStamina, low, high);
            Assert.Equal((0, "20"), (coin.rollChance, Text("Reroll cooldownText")));
            Run("wait 20.1");
        }
    }

    [Fact]
    public void HatFixRearmsAndEasesExhaustion()
    {
        Run("chance", "play");
        var coin = Get<CoinFlip>();
        Get<OneShot>().isFixed = false;
        Random.InitState(0);
        Run("q", "wait 0.5");
        Random.InitState(0);
        Run("q", "wait 1");
        coin.fixChance = 3;
        Run("t");
        Assert.Equal((true, 0, "60"), (Get<OneShot>().isFixed, coin.fixChance, Text("HatFix cooldownText")));
        Assert.Equal(("Exhaustion I", "00:15"), (Text("CoinFlip effectName"), Text("CoinFlip Timer")));

        // With no exhaustion active, HatFix only rearms the gun: no status appears and stamina is
        // unchanged.
        Run("wait 16");
        Get<OneShot>().isFixed = false;
        coin.fixChance = 3;
        Player.stamina = 50;
        Run("wait 45", "t", "wait 1");
        Assert.Equal((false, 50f, true, 0), (On("CoinFlip StatusEffect"), Player.stamina, Get<OneShot>().isFixed, coin.fixChance));
    }

    [Fact]
    public void ChanceRefusesKeysWithoutCharges()
    {
        Run("chance", "play");
        Assert.InRange(Player.maxStamina, 70, 89);
        Assert.Equal(Player.maxStamina, Player.stamina);
        Get<CoinFlip>().gunChance = 1;
        Get<OneShot>().isFixed = false;
        // An unfixed gun and no roll or fix charges make e, r and t do nothing: no sound, slowdown
        // or cooldown text, and the gun icon is black.
        string report = Run("e", "r", "t");
        Assert.DoesNotContain("sounds:", report);
        Assert.Equal((10f, "", "", ""), (Player.walkSpeed, Text("OneShot cooldownText"), Text("Reroll cooldownText"), Text("HatFix cooldownText")));
        Assert.Equal(Color.black, Find("OneShot").GetComponent<Image>().color);
        Get<OneShot>().isFixed = true;
        Get<CoinFlip>().gunChance = 0;
        Run("e");
        Assert.Equal(("0", ""), (Text("OneShot chanceText"), Text("OneShot cooldownText")));
    }
}
