/*
 * Checks the trigger wrappers and the UtilsCT_ utilities, each called on a fresh map the way a map
 * script calls them, then reads back effects and conditions. Most utilities build their own
 * trigger and return its index in RandomMap.Triggers. These triggers are named with one counter
 * starting at 1001. The TriggerEffect_ wrappers instead add their effects to the trigger created
 * last.
 */
using System.Collections.Generic;
using System.Linq;
using Xunit;

// The trigger wrappers and the UtilsCT_ trigger utilities, each called as a map script calls it.
public class TriggerUtilityTests
{
    private static List<string> Granted(RandomMap.Trigger trigger)
    {
        // Formats each Grant Resources effect as "resource amount".
        return Map.Effects(trigger, "Grant Resources").Select(e => e.Param("ResName") + " " + e.Param("Amount")).ToList();
    }

    [Fact]
    public void PlayerDestroyAllWrappersAddTheirOwnEffects()
    {
        RMScript script = Map.NewScript();
        // The wrappers create no trigger of their own, so their effects land in "wipe", the last
        // trigger created.
        RandomMap.CreateTrigger("wipe");

        script.TriggerEffect_PlayerDestroyAllUnits(2);
        script.TriggerEffect_PlayerDestroyAllBuildings(3);

        Assert.Equal(new[] { "Player Destroy All Units 2", "Player Destroy All Buildings 3" },
            Map.Trigger("wipe").Effects.Select(e => e.Name + " " + e.Param("Player")));
    }

    [Fact]
    public void CostBuildTimeAndTrainTimeModifiersSetTheirFields()
    {
        RMScript script = Map.NewScript("Greek");

        // Of the four amounts 50, 0, -10 and 5, only the positive 50 and 5 become effects,
        // repeated for each listed unit in list order.
        int costs = script.UtilsCT_ModifyUnitCosts(2, new List<string> { "Gr_Inf_Spearman", "Gr_Arc_Archer" }, 50f, 0f, -10f, 5f);
        // A negative build-time delta is passed through as given.
        int build = script.UtilsCT_ModifyUnitBuildTime(2, "Gr_Bldg_Tower", -3f);
        int train = script.UtilsCT_ModifyUnitTrainTime(2, "Gr_Inf_Spearman", 4f);

        // Only positive costs are applied.
        Assert.Equal(new[] { "Gr_Inf_Spearman CostGold 50", "Gr_Inf_Spearman CostStone 5", "Gr_Arc_Archer CostGold 50", "Gr_Arc_Archer CostStone 5" },
            Map.Modified(RandomMap.Triggers[costs]));
        Assert.Equal(new[] { "Gr_Bldg_Tower BuildPoints -3" }, Map.Modified(RandomMap.Triggers[build]));
        Assert.Equal(new[] { "Gr_Inf_Spearman TrainPoints 4" }, Map.Modified(RandomMap.Triggers[train]));
        // One counter runs across all three prefixes: 1001, 1002, 1003.
        Assert.Equal(new[] { "UtilsCT_UNITCOST_1001", "UtilsCT_UNITBUILDTIME_1002", "UtilsCT_UNITTRAINTIME_1003" }, RandomMap.Triggers.Select(t => t.Name));
        Assert.All(RandomMap.Triggers, t => Assert.True(t.Active && t.RunImmediately));
    }

    [Fact]
    public void GrantResourcesWaitsForTheDelayOrRunsAtOnce()
    {
        RMScript script = Map.NewScript();

        // The amounts are 100, -50, 0 and 2.9 with a 30 s delay. The 0 is dropped, 2.9 truncates
        // to 2, and the delay becomes a Timer 30 condition.
        RandomMap.Trigger delayed = RandomMap.Triggers[script.UtilsCT_GrantResources(1, 100f, -50f, 0f, 2.9f, 30f)];
        // With no delay, the trigger runs immediately with Always as its only condition.
        RandomMap.Trigger now = RandomMap.Triggers[script.UtilsCT_GrantResources(1, 10f, 0f, 0f, 0f, 0f)];

        // Negative amounts take resources, zero is left out and the cast truncates.
        Assert.Equal(new[] { "gold 100", "wood -50", "stone 2" }, Granted(delayed));
        Assert.Equal(new[] { "Always", "Timer 30" }, Map.Conditions(delayed));
        Assert.False(delayed.RunImmediately);
        Assert.Equal(new[] { "gold 10" }, Granted(now));
        Assert.Equal(new[] { "Always" }, Map.Conditions(now));
        Assert.True(now.RunImmediately && now.Active);
    }

    [Fact]
    public void LevelBasedDPSScalingAddsOneTierPerStepForTheHumanPlayers()
    {
        RMScript script = Map.NewScript("Greek");
        // A second human as player 3, so each tier checks both humans.
        RandomMap.Players.Add(new RandomMap.Player { Human = true, Civ = "Greek" });

        // Levels 10 to 30 in steps of 5 give five tiers: 10, 15, 20, 25 and 30.
        script.UtilsCT_AddLevelBasedDPSScaling("Elite", 2, new List<string> { "Gr_Arc_Archer" }, 10, 30, 5, 0.25f, false);
        // A step of 0 builds no tier, so only the Elite triggers exist afterwards.
        script.UtilsCT_AddLevelBasedDPSScaling("Stuck", 2, new List<string> { "Gr_Arc_Archer" }, 10, 30, 0, 0.25f, true);

        Assert.Equal(new[] { "EliteDPSBoostTier10", "EliteDPSBoostTier15", "EliteDPSBoostTier20", "EliteDPSBoostTier25", "EliteDPSBoostTier30" },
            RandomMap.Triggers.Select(t => t.Name));
        RandomMap.Trigger tier = Map.Trigger("EliteDPSBoostTier25");
        Assert.Equal(new[] { "Always", "Player Level 1 >= 25", "Player Level 3 >= 25" }, Map.Conditions(tier));
        // Because bIsMelee is false, each tier adds 0.25 to the archer's four ranged bonuses.
        Assert.Equal(new[] { "Gr_Arc_Archer RangedBonusVsBuilding 0.25", "Gr_Arc_Archer RangedBonusVsAbstractInfantry 0.25",
            "Gr_Arc_Archer RangedBonusVsAbstractArcher 0.25", "Gr_Arc_Archer RangedBonusVsAbstractCavalry 0.25" }, Map.Modified(tier));
    }

    [Fact]
    public void PopCheckTogglesArmEachOther()
    {
        RMScript script = Map.NewScript("Greek");

        // Each toggle is a pair of triggers that both wait on Timer 11. The active one gives the
        // bonus once player 1's population passes 80, and the inactive one takes it back below 80.
        // Each fires the other to re-arm it.
        script.UtilsCT_SetDPSPopCheckToggle(0.2f, new List<string> { "Gr_Arc_Archer" }, 2, 1, 80, false);
        script.UtilsCT_SetDPSPopCheckToggle(0.1f, new List<string> { "Gr_Inf_Spearman" }, 2, 1, 30);
        script.UtilsCT_SetUnitHealthPopCheckToggle(-100f, new List<string> { "Gr_Inf_Spearman" }, 2, 1, 50);

        // Triggers 0 and 1 are the archer pair, 2 and 3 the spearman DPS pair, and 4 and 5 the
        // health pair.
        RandomMap.Trigger given = RandomMap.Triggers[0], removed = RandomMap.Triggers[1];
        Assert.True(given.Active);
        Assert.Equal(new[] { "Always", "Player Population 1 > 80", "Timer 11" }, Map.Conditions(given));
        Assert.Contains("Gr_Arc_Archer RangedBonusVsAbstractCavalry 0.2", Map.Modified(given));
        Assert.Equal(removed.Id.ToString(), Map.Effects(given, "Fire Event").Single().Param("EventID"));
        Assert.False(removed.Active);
        Assert.Equal(new[] { "Always", "Player Population 1 < 80", "Timer 11" }, Map.Conditions(removed));
        Assert.Contains("Gr_Arc_Archer RangedBonusVsBuilding -0.2", Map.Modified(removed));
        Assert.Equal(given.Id.ToString(), Map.Effects(removed, "Fire Event").Single().Param("EventID"));

        // Without bIsMelee the toggle is melee.
        Assert.Contains("Gr_Inf_Spearman HandBonusVsAbstractArcher 0.1", Map.Modified(RandomMap.Triggers[2]));

        // The health pair subtracts 100 hitpoints above a population of 50 and adds them back
        // below it. As with the DPS pairs, only the giving trigger starts active.
        RandomMap.Trigger healthGiven = RandomMap.Triggers[4], healthRemoved = RandomMap.Triggers[5];
        Assert.Equal(new[] { "Gr_Inf_Spearman Hitpoints -100" }, Map.Modified(healthGiven));
        Assert.Equal(new[] { "Gr_Inf_Spearman Hitpoints 100" }, Map.Modified(healthRemoved));
        Assert.Equal(new[] { "Always", "Player Population 1 < 50", "Timer 11" }, Map.Conditions(healthRemoved));
        Assert.Equal(healthGiven.Id.ToString(), Map.Effects(healthRemoved, "Fire Event").Single().Param("EventID"));
        Assert.True(healthGiven.Active && !healthRemoved.Active);
    }

    [Fact]
    public void DayNightCycleStartsAtTheChosenPhaseOnce()
    {
        RMScript script = Map.NewScript();
        // The region changes the set names: in Minoan Crete, the evening phase uses MinoanMorning.
        RandomMap.Variables["region"] = "Minoan Crete";

        // Start phase 2 with a 60 s first delay: the start trigger sets Afternoon and fires
        // UtilsCT_SET_Afternoon, and the evening phase waits on Timer 350.
        script.UtilsCT_StartDayNightCycle(2, 60f, 230f, 350f);
        int built = RandomMap.Triggers.Count;
        // The cycle is built only once: the second call adds no triggers, so the count stays at 5.
        script.UtilsCT_StartDayNightCycle(3);

        RandomMap.Trigger start = Map.Trigger("UtilsCT_SET_StartLighting");
        Assert.Equal(new[] { "Always", "Timer 60" }, Map.Conditions(start));
        Assert.Equal("Afternoon", Map.Effects(start, "Set Lighting").Single().Param("SetName"));
        Assert.Equal(Map.Trigger("UtilsCT_SET_Afternoon").Id.ToString(), Map.Effects(start, "Fire Event").Single().Param("EventID"));
        RandomMap.Trigger evening = Map.Trigger("UtilsCT_SET_Evening");
        Assert.Equal(new[] { "Always", "Timer 350" }, Map.Conditions(evening));
        Assert.Equal("MinoanMorning", Map.Effects(evening, "Set Lighting").Single().Param("SetName"));
        // Only Noon is applied directly; every other set is applied through a trigger.
        Assert.Equal(new[] { "Noon" }, RandomMap.LightingSets);
        Assert.Equal(5, built);
        Assert.Equal(built, RandomMap.Triggers.Count);
    }

    [Fact]
    public void RecruitBuildingDeploysWhileTheHeroIsNear()
    {
        RMScript script = Map.NewScript();

        // The building goes at fractions (0.5, 0.25) of the 640 m map, i.e. (320, 160), owned by
        // player 0. Up to 5 spearmen are deployed for player 1, every 30 s.
        int deploy = script.UtilsCT_CreateRecruitBuildingAndTriggers("Camp", 1, 0, "Hero", 0.5f, 0.25f, "Gr_Bldg_Barracks", "Gr_Inf_Spearman", 30f, 5);

        RandomMap.Unit building = RandomMap.Units.Single(u => u.Proto == "Gr_Bldg_Barracks");
        Assert.Equal((0, 320f, 160f), (building.Player, building.XMeters, building.ZMeters));
        RandomMap.Unit first = RandomMap.Units.Single(u => u.Proto == "Gr_Inf_Spearman");
        Assert.Equal(1, first.Player);
        Assert.InRange(first.XMeters, 313f, 315f);

        RandomMap.Trigger deployTrigger = RandomMap.Triggers[deploy];
        Assert.Equal("Camp_Deploy", deployTrigger.Name);
        // The deploy trigger loops but starts off. Camp_Activate turns it on when the hero is in
        // the area around the building, and Camp_Deactivate disables it again.
        Assert.True(deployTrigger.Loop && !deployTrigger.Active);
        Assert.Equal(new[] { "Always", "Player Unit Count 1 Gr_Inf_Spearman < 5", "Timer 30" }, Map.Conditions(deployTrigger));
        Assert.Equal("315,155", Map.Effects(deployTrigger, "Army Deploy").Single().Param("Location"));

        RandomMap.Trigger activate = Map.Trigger("Camp_Activate");
        Assert.Equal(4, activate.Priority);
        Assert.Equal("Units In Area " + building.Id + " 1 Hero 9 == 1", Map.Conditions(activate)[1]);
        Assert.Equal(new[] { deploy.ToString(), Map.Trigger("Camp_Deactivate").Id.ToString() }, Map.Effects(activate, "Fire Event").Select(e => e.Param("EventID")));
        Assert.Equal(deploy.ToString(), Map.Effects(Map.Trigger("Camp_Deactivate"), "Disable Trigger").Single().Param("EventID"));

        RandomMap.Trigger arrowGone = Map.Trigger("Camp_ArrowDestory");
        // Because the conditions are joined by Or, the arrow goes as soon as the building dies or
        // player 1 reaches 5 spearmen.
        Assert.True(arrowGone.Or);
        Assert.Equal(new[] { "Is Dead " + building.Id, "Player Unit Count 1 Gr_Inf_Spearman >= 5" }, Map.Conditions(arrowGone));
    }

    [Fact]
    public void SpawnUnitNearArmySpawnsAtItsFirstUnitOrReportsNone()
    {
        RMScript script = Map.NewScript("Greek");
        ObjectDef guards = new ObjectDef("guards");
        guards.AddItem("Gr_Inf_Spearman", 2, 0f);
        // The two guards stand at (320, 160) m, which becomes the spawn location.
        guards.PlaceAtLoc(2, 0.5f, 0.25f, 1);
        int army = RandomMap.CreateArmy(2, "guardArmy");

        script.UtilsCT_SpawnUnitNearArmy(1, "Gr_Arc_Archer", guards, 2, army, true);
        // An empty ObjectDef builds no triggers and only logs the info line, so just the first
        // call's spawn and kill triggers exist.
        script.UtilsCT_SpawnUnitNearArmy(1, "Gr_Arc_Archer", new ObjectDef("nobody"), 2, army, true);

        RandomMap.TriggerItem spawn = Map.Trigger("SpawnUnitNearArmy_Spawn1001").Effects.Single();
        Assert.Equal(("Gr_Arc_Archer", "320,160"), (spawn.Param("ProtoName"), spawn.Param("Location")));
        RandomMap.Trigger kill = Map.Trigger("SpawnUnitNearArmy_Kill1001");
        // The kill trigger fires when player 2's guard army is dead, and acts on the same source
        // army as the spawn.
        Assert.Equal("Army Is Dead 2:" + army, Map.Conditions(kill)[1]);
        Assert.Equal(spawn.Param("SrcArmy"), kill.Effects.Single().Param("SrcArmy"));
        Assert.Equal(2, RandomMap.Triggers.Count);
        Assert.Contains("UtilsCH_SpawnUnitNearArmy: Object Def had no units", RandomMap.InfoLines);
    }
}
