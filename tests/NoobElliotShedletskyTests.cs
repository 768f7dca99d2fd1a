/*
 * Drives the noob, elliot and shedletsky survivors through command runs and checks the speed pair,
 * stamina, status effects, timers, cooldown texts and NPC agents each ability leaves.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class NoobElliotShedletskyTests : SceneTest
{
    [Fact]
    public void BloxyColaSlowsThenBoosts()
    {
        Run("noob", "play", "q");
        // The cola slows for about 1.5 s, then boosts to (16, 22) for 10 s; when the boost ends,
        // the cooldown reads 39 of 50.
        Assert.Equal(((5f, 11f), "50"), (Speeds, Text("BloxyCola cooldownText")));
        Run("wait 1.4");
        Assert.Equal((5f, 11f), Speeds);
        Run("wait 0.1");
        Assert.Equal(((16f, 22f), "00:10", true), (Speeds, Text("BloxyCola Timer"), On("BloxyCola StatusEffect")));
        Run("wait 10");
        Assert.Equal(((10f, 16f), false, "39"), (Speeds, On("BloxyCola StatusEffect"), Text("BloxyCola cooldownText")));
    }

    [Fact]
    public void SlateskinHardensForSixSeconds()
    {
        Run("noob", "play", "e");
        Assert.Equal(((6f, 12f), true, true, "55", "00:06"),
            (Speeds, Player.slateskin, On("Slateskin StatusEffect"), Text("Slateskin cooldownText"), Text("Slateskin Timer")));
        Run("wait 6");
        Assert.Equal(((10f, 16f), false, false), (Speeds, Player.slateskin, On("Slateskin StatusEffect")));
    }

    [Fact]
    public void GhostburgerHidesFromBaldiForTenSeconds()
    {
        // Ghostburger sets inChalkEraser and a 10 s status, and both clear together.
        Assert.Contains("sounds: burgerSound", Run("noob", "play", "r"));
        Assert.Equal((true, true, "45", "00:10"), (Player.inChalkEraser, On("Ghostburger StatusEffect"), Text("Ghostburger cooldownText"), Text("Ghostburger Timer")));
        Run("wait 10");
        Assert.Equal((false, false), (Player.inChalkEraser, On("Ghostburger StatusEffect")));
    }

    [Fact]
    public void NoobRefusesKeysThatClash()
    {
        // Slateskin is refused while the cola slows, the cola is refused on its cooldown (38 left
        // after 12 s), and the cola is refused again while slateskin slows.
        Run("noob", "play", "q", "e");
        Assert.Equal((5f, false, ""), (Player.walkSpeed, Player.slateskin, Text("Slateskin cooldownText")));
        Run("wait 12", "q");
        Assert.Equal((10f, "38"), (Player.walkSpeed, Text("BloxyCola cooldownText")));
        Run("wait 40", "e", "q");
        Assert.Equal((6f, ""), (Player.walkSpeed, Text("BloxyCola cooldownText")));
    }

    [Fact]
    public void PizzaFliesAheadAndGivesStamina()
    {
        Run("elliot", "play", "q");
        Transform pizza = Find("Pizza(Clone)").transform;
        // The pizza spawns 5 ahead and flies until it stops between z 17 and 18; walking there
        // gives 160 stamina and deactivates it.
        Assert.Equal((new Vector3(0, 1, 5), "45"), (pizza.position, Text("Pizza cooldownText")));
        Run("wait 10");
        Assert.Equal(Vector3.zero, pizza.GetComponent<Rigidbody>().velocity);
        Assert.InRange(pizza.position.z, 17f, 18f);
        Run("walk 17");
        Assert.Equal((160f, false), (Player.stamina, pizza.gameObject.activeSelf));
    }

    [Fact]
    public void RushSpeedsUpForThreeSeconds()
    {
        Run("elliot", "play", "e");
        Assert.Equal(((32f, 38f), true, "00:03", "30"), (Speeds, On("Rush StatusEffect"), Text("Rush Timer"), Text("Rush cooldownText")));
        Run("wait 3.05");
        Assert.Equal(((10f, 16f), false), (Speeds, On("Rush StatusEffect")));
    }

    [Fact]
    public void SwordStopsEveryNpcInReach()
    {
        Run("shedletsky", "play");
        Player.jumpRope = true;
        Assert.Contains("sounds: sword\n", Run("q"));
        Assert.Equal(((5f, 11f), "40"), (Speeds, Text("Sword cooldownText")));
        // After 0.7 s the swing stops every agent, bleeds six NPCs and sets stab guilt. The blood
        // is gone by 2.7 s, speed returns by 3.05 s, and agents run again by 4.2 s.
        string swing = Run("wait 0.7");
        Assert.Contains("sounds: ohhh, sweepScream, slash, hit\n", swing);
        Assert.All(Agents, on => Assert.False(on));
        Assert.Equal(6, Object.FindObjectsOfType<Transform>().Count(t => t.name == "Blood"));
        Assert.Equal(("stab", 4f, false, true, true), (Player.guiltType, Player.guilt, Player.jumpRope, Get<PlaytimeScript>().disappointed, Get<FirstPrizeScript>().crazy));
        Run("wait 2");
        Assert.DoesNotContain(Object.FindObjectsOfType<Transform>(), t => t.name == "Blood");
        Run("wait 0.35");
        Assert.Equal((10f, 16f), Speeds);
        Run("wait 1.15");
        Assert.All(Agents, on => Assert.True(on));
    }

    [Fact]
    public void SwordWithNoNpcNearOnlySlashes()
    {
        // Thirty units away, the swing only slashes and stops nobody.
        Run("shedletsky", "play", "turn 180", "walk 30", "q");
        Assert.Contains("sounds: slash\n", Run("wait 0.7"));
        Assert.All(Agents, on => Assert.True(on));
    }

    [Fact]
    public void ChickenRestoresStaminaAfterASecond()
    {
        Run("shedletsky", "play", "e");
        // Eating slows the player for a second with stamina held at 100, then sets it to 165.
        Assert.Equal(((5f, 11f), 100f, "70"), (Speeds, Player.stamina, Text("Chicken cooldownText")));
        Run("wait 1");
        Assert.Equal(((10f, 16f), 165f), (Speeds, Player.stamina));
    }
}
