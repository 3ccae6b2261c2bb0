/*
 * Runs the whole map script on example/winter.txt and checks what Main leaves in the record. It
 * covers the status text, the scenario, the fortress and its triggers, external objects, legendary
 * enemies, sea patrols and nugget tiers. Two tests change the loaded setup before Main runs: one
 * removes the scenario file, the other makes player 4 Minoan.
 */
using System;
using System.IO;
using System.Linq;
using Xunit;

// The start: the engine's part (example/) loads example/winter.txt and calls Main.
public class StartTests
{
    private static void RunWinterMap()
    {
        // winter.txt is read from the test output folder, so the build must copy it there.
        MapSetup.Load(Path.Combine(AppContext.BaseDirectory, "winter.txt"));
        new RMScript().Main();
    }

    private static int Count(string proto, int player)
    {
        // Counts the units of one proto owned by one player.
        return RandomMap.Units.Count(u => u.Proto == proto && u.Player == player);
    }

    [Fact]
    public void MainBuildsTheWinterMap()
    {
        RunWinterMap();

        // The status text ends with "(1)" on success, as it does on failure in the next test.
        Assert.Equal("Done. (1)", RandomMap.StatusTexts.Last());
        Assert.Equal("Winter_ImpossibleCataclysm.scn", RandomMap.Scenario);
        RandomMap.Unit fortress = RandomMap.Units.Single(u => u.Proto == "Con_Bldg_FrostFort_L");
        Assert.Equal(4, fortress.Player);
        Assert.InRange(fortress.XMeters, 355f, 361f);
        Assert.Equal(1, Count("Qst_ObjectiveMarkerHigh", 1));
        Assert.Equal(13, Count("NPC_Winter_Unit_AbominableSnowmanFighter", 4));
        Assert.Equal(1, Count("NPC_Winter_Unit_AbominableSnowmanFighter", 3));
        Assert.Equal(1, Count("AITransportPickup", 2));

        RandomMap.Trigger destroyed = Map.Trigger("FortressDestroyed");
        // FortressDestroyed waits on the fortress's own unit ID and completes quest 4101. The
        // secondary objective's timer runs out after 1200 s.
        Assert.Equal("Is Dead " + fortress.Id, Map.Conditions(destroyed)[1]);
        Assert.Equal("4101", Map.Effects(destroyed, "Quest Objective : Complete").Single().Param("QuestID"));
        Assert.Equal(new[] { "Always", "Timer 1200" }, Map.Conditions(Map.Trigger("secondaryTimerExpired")));

        // External objects: scattered in their area, or at its location when forced to the center.
        Area drop = RandomMap.FindArea("SupplyDrop");
        // Each supply cache must lie within the SupplyDrop radius of (150, 520). The rebel banner,
        // by contrast, sits exactly at (250, 400).
        Assert.All(RandomMap.Units.Where(u => u.Proto == "Qst_SupplyCache"),
            u => Assert.InRange(Math.Sqrt(Math.Pow(u.XMeters - 150f, 2) + Math.Pow(u.ZMeters - 520f, 2)), 0, drop.RadiusMeters() + 0.01));
        Assert.Equal(3, Count("Qst_SupplyCache", 1));
        RandomMap.Unit banner = RandomMap.Units.Single(u => u.Proto == "Qst_RebelBanner");
        Assert.Equal((250f, 400f), (banner.XMeters, banner.ZMeters));
        Assert.Equal(2, Count("Winter_RebelTents", 0));

        // The legendary enemies: player 3 is Minoan, so its tier 4 upgrade has the Minoan walls.
        Assert.Contains("3104:2", Map.TechStatus(RandomMap.Triggers.Where(t => t.Name.StartsWith("UtilsCH_UPGRADETECH_")).ElementAt(7)));
        Assert.Equal(3, RandomMap.Triggers.Count(t => t.Name.EndsWith("setWallsAndTowersToAge4")));
    }

    [Fact]
    public void MainWithoutScenarioFileStopsBeforePlacingAnything()
    {
        MapSetup.Load(Path.Combine(AppContext.BaseDirectory, "winter.txt"));
        // Without scenarioFile, Main reports the failure after the two areas are defined but
        // before any unit or trigger is made.
        RandomMap.Variables.Remove("scenarioFile");

        new RMScript().Main();

        Assert.Equal("Failed to load. Invalid scenarioFile. (1)", RandomMap.StatusTexts.Last());
        Assert.Empty(RandomMap.Units);
        Assert.Empty(RandomMap.Triggers);
        Assert.Equal(new[] { "SupplyDrop", "RebelCamp" }, RandomMap.Areas.Select(a => a.Name));
    }

    [Fact]
    public void MainPatrolsWithTheShipsOfThePatrolOwnersCiv()
    {
        MapSetup.Load(Path.Combine(AppContext.BaseDirectory, "winter.txt"));
        // Making player 4 Minoan switches the patrol to Minoan ships.
        RandomMap.Players[4].Civ = "Minoan";

        new RMScript().Main();

        // The advisor flagship is of the same class and role, and is skipped.
        Assert.Equal(6, Count("Mi_Nav_Warship", 4));
        Assert.Equal(2, Count("Mi_Nav_FireShip", 4));
        Assert.Equal(0, RandomMap.Units.Count(u => u.Proto.Contains("Advisor")));
        // The patrol army holds all 8 ships and gets one waypoint trigger per stop, numbered 0 to
        // 7.
        RandomMap.Army army = RandomMap.Armies.Single(a => a.Name == "southwestPatrolSquadArmyP4");
        Assert.Equal(8, army.Units.Count);
        Assert.Equal(8, RandomMap.Triggers.Count(t => t.Name.StartsWith("southwestPatrolSquadWaypoint")));
        RandomMap.TriggerItem last = Map.Trigger("southwestPatrolSquadWaypoint7").Effects.Single();
        // The last waypoint moves player 4's army to (79, 243), and its delay trigger sets the
        // quest var back to 0.
        Assert.Equal(("4:" + army.Id, "79,243"), (last.Param("SrcArmy"), last.Param("DstPoint")));
        Assert.Equal("0", Map.Effects(Map.Trigger("southwestPatrolSquadDelayAttackAtWaypoint7"), "Quest Var Set").Single().Param("Value"));
    }

    [Fact]
    public void MainGivesTheNuggetGuardiansTheTopTierAtOnce()
    {
        RunWinterMap();

        // Only one tier trigger is built. It runs immediately with no level condition, sets tier 5
        // and makes 45 unit modifications.
        RandomMap.Trigger tier = RandomMap.Triggers.Single(t => t.Name.StartsWith("GT_NuggetTier"));
        Assert.True(tier.RunImmediately);
        Assert.Equal(new[] { "Always" }, Map.Conditions(tier));
        Assert.Equal("5", Map.Effects(tier, "Quest Var Set").Single().Param("Value"));
        Assert.Contains("Nugget_Npc_RaiderChief Hitpoints 700", Map.Modified(tier));
        Assert.Contains("Nugget_Npc_BadariSlinger HandBonusVsAbstractCavalry 0.7", Map.Modified(tier));
        Assert.Contains("Nugget_Npc_GuardWolf RangedBonusVsBuilding 0.7", Map.Modified(tier));
        Assert.Equal(45, Map.Modified(tier).Count);
    }
}
