/*
 * Checks the civ tables and the UtilsCH_/UtilsCT_ helpers. Each test builds a small map with
 * Map.NewScript, calls the script's public or private members, and reads back the triggers,
 * effects, conditions and info lines left in the RandomMap record. NewScript resets the record, so
 * trigger indices count from the test's own calls, and the first numbered trigger name in each
 * test ends in 1001.
 */
using System.Collections.Generic;
using System.Linq;
using Xunit;

// The civ tables and the UtilsCH_ / UtilsEC_ helpers, through the calls that use them.
public class CivTests
{
    /// <summary>
    /// Keeps the record's creation order, so index n of the result is the (n+1)th trigger built
    /// with that prefix.
    /// </summary>
    private static List<RandomMap.Trigger> Named(string prefix)
    {
        return RandomMap.Triggers.Where(t => t.Name.StartsWith(prefix)).ToList();
    }

    [Fact]
    public void LegendaryPlayersGetTheirCivsUpgradesTogglesWallsAndFortress()
    {
        // Players 2 (Egyptian) and 3 (Minoan) are the AI and player 1 is the only human, which is
        // why the population conditions below read player 1.
        RMScript script = Map.NewScript("Egyptian", "Minoan");

        script.UtilsCT_makePlayerLegendary(2);
        script.UtilsCT_makePlayerLegendary(3);

        // Each player has four tiers, and player 2's come first: index 1 is player 2's second tier
        // and index 7 is player 3's fourth. The second condition of each of the first four tiers
        // carries that tier's timer.
        List<RandomMap.Trigger> upgrades = Named("UtilsCH_UPGRADETECH_");
        Assert.Equal(new[] { "Timer 240", "Timer 450", "Timer 600", "Timer 900" }, upgrades.Take(4).Select(t => Map.Conditions(t)[1]));
        // Tier 2 of the Egyptian: walls and towers to age 2, those above back to obtainable, and its age 2 tech.
        Assert.Equal(new[] { "3001:2", "3011:2", "3002:2", "3012:2", "3003:1", "3013:1", "3004:1", "3114:1", "4102:2" }, Map.TechStatus(upgrades[1]));
        // Tier 4 of the Minoan: its own walls from age 3, and its age techs.
        Assert.Equal(new[] { "3001:2", "3011:2", "3002:2", "3012:2", "3103:2", "3013:2", "3104:2", "3114:2", "4202:2", "4203:2", "4204:2" }, Map.TechStatus(upgrades[7]));

        // 14 pop toggles of two triggers each for the one human player, and the fortress's DPS.
        Assert.Equal(58, Named("UtilsCT_UNITDPS_").Count);
        // With two legendary players, 2 × 14 toggles × 2 triggers give 56 of the 58 triggers. The
        // first toggle waits for player 1's population to pass 30 and boosts three Egyptian units,
        // each over several fields, hence the Distinct.
        RandomMap.Trigger firstToggle = Named("UtilsCT_UNITDPS_")[0];
        Assert.Equal("Player Population 1 > 30", Map.Conditions(firstToggle)[1]);
        Assert.Equal(new[] { "Eg_Inf_Spearman", "Eg_Cav_Skirmisher", "Eg_Nav_FireShip" }, Map.Modified(firstToggle).Select(m => m.Split(' ')[0]).Distinct());
        // Player 3's upper wall and tower techs are 3103 and 3104, where the Egyptian uses 3003
        // and 3004, so the age-4 trigger follows the player's civ.
        Assert.Equal(new[] { "3001:2", "3011:2", "3002:2", "3012:2", "3103:2", "3013:2", "3104:2", "3114:2" }, Map.TechStatus(Map.Trigger("p3setWallsAndTowersToAge4")));
        // The first health trigger raises player 2's fortress. The Minoan fortress DPS is the last
        // trigger built, so player 3's legendary setup ends with it.
        Assert.Equal(new[] { "Eg_Bldg_Fortress Hitpoints 15000" }, Map.Modified(Named("UtilsCT_UNITHEALTH_")[0]));
        Assert.Equal(new[] { "Mi_Bldg_Fortress RangedBonusVsBuilding 0", "Mi_Bldg_Fortress RangedBonusVsAbstractInfantry 0.5",
            "Mi_Bldg_Fortress RangedBonusVsAbstractArcher 0.5", "Mi_Bldg_Fortress RangedBonusVsAbstractCavalry 0.5" }, Map.Modified(RandomMap.Triggers.Last()));
    }

    [Fact]
    public void LegendaryRefusesGaiaAndUnknownPlayers()
    {
        RMScript script = Map.NewScript("Greek");

        // Player 0 is gaia, and player 3 does not exist because NewScript("Greek") makes only
        // players 0 to 2. Each refusal logs one line and builds nothing.
        script.UtilsCT_makePlayerLegendary(0);
        script.UtilsCT_makePlayerLegendary(3);

        Assert.Empty(RandomMap.Triggers);
        Assert.Equal(new[] { "UtilsCT_makePlayerLegendary: Invalid PlayerID!", "UtilsCT_makePlayerLegendary: Invalid PlayerID!" }, RandomMap.InfoLines);
    }

    [Fact]
    public void SetTechActiveSetsTheKnownTechsOnly()
    {
        RMScript script = Map.NewScript("Greek");

        // The names resolve through the civ tables and keep list order in the effects. NoSuchTech
        // leaves no effect, and a delay of 0 makes the trigger run immediately.
        script.UtilsCT_SetTechActive(new List<string> { "Gr_Age3", "NoSuchTech", "TechWALAge5Minoan", "Rage" }, 2, "techs", 0f);

        RandomMap.Trigger techs = Map.Trigger("techs");
        Assert.Equal(new[] { "4003:2", "3105:2", "780:2" }, Map.TechStatus(techs));
        Assert.True(techs.RunImmediately);
    }

    [Fact]
    public void UpgradeTechResetsTechsAboveTheirLevelUnlessAtLeast()
    {
        RMScript script = Map.NewScript("Egyptian");
        // Only the wall level and the player age are set here. With the other levels as the
        // constructor leaves them, the exact trigger puts 3011, 3012 and the higher wall and tower
        // techs back to 1.
        RMScript.TechLevelSet levels = new RMScript.TechLevelSet(0) { WAL_TechLevel = 2, PlayerAge = 3 };

        RandomMap.Trigger exact = RandomMap.Triggers[script.UtilsCH_UpgradeTech(2, levels, 0f)];
        // Both calls share the name counter, so they come out as 1001 and 1002. The at-least call
        // keeps only the techs raised to 2 and drops every reset. Its 10 s delay becomes a Timer
        // 10 condition instead of running immediately.
        RandomMap.Trigger atLeast = RandomMap.Triggers[script.UtilsCH_UpgradeTech(2, levels, 10f, true)];

        Assert.Equal(new[] { "3001:2", "3011:1", "3002:2", "3012:1", "3003:1", "3013:1", "3004:1", "3114:1", "4102:2", "4103:2" }, Map.TechStatus(exact));
        Assert.True(exact.RunImmediately);
        Assert.Equal(new[] { "3001:2", "3002:2", "4102:2", "4103:2" }, Map.TechStatus(atLeast));
        Assert.Equal(new[] { "Always", "Timer 10" }, Map.Conditions(atLeast));
        Assert.Equal(new[] { "UtilsCH_UPGRADETECH_1001", "UtilsCH_UPGRADETECH_1002" }, new[] { exact.Name, atLeast.Name });
    }

    [Fact]
    public void CivUnitLookUpSkipsAdvisorsAndFallsBackToTheFirstCiv()
    {
        RMScript script = Map.NewScript("Minoan", "Nordic");

        // Player 2 is Minoan: with advisors skipped the basic ship is the warship, otherwise the
        // advisor flagship is returned.
        Assert.Equal("Mi_Nav_Warship", script.UtilsCH_GetCivUnitByClassAndRole(2, RMScript.UnitClassType.Ship, RMScript.UnitRoleType.Basic, true));
        Assert.Equal("Mi_Nav_AdvisorFlagship", script.UtilsCH_GetCivUnitByClassAndRole(2, RMScript.UnitClassType.Ship, RMScript.UnitRoleType.Basic, false));
        // Player 3 is Nordic, and the lookup answers with the first civ's fire ship, a Greek one.
        Assert.Equal("Gr_Nav_FireShip", script.UtilsCH_GetCivUnitByClassAndRole(3, RMScript.UnitClassType.Ship, RMScript.UnitRoleType.AntiShip, true));
        // No Minoan ram is found, so the call returns null and logs the single info line counted
        // next.
        Assert.Null(script.UtilsCH_GetCivUnitByClassAndRole(2, RMScript.UnitClassType.Siege, RMScript.UnitRoleType.Ram, true));
        Assert.Single(RandomMap.InfoLines);
        // Unlike the lookup with skipping, the ranged list keeps the advisor flagship.
        Assert.Equal(new[] { "Mi_Arc_Archer", "Mi_Cav_Skirmisher", "Mi_Nav_AdvisorFlagship", "Mi_Nav_Warship" },
            script.UtilsCH_GetMilitaryByAttackType(2, RMScript.UnitAttackInfo.Ranged));
    }

    [Fact]
    public void EnemySetupReadsTheEnemyTeamsAndFallsBackToTeamOne()
    {
        RMScript script = Map.NewScript("Egyptian", "Minoan");
        // Player 4 is a Greek AI on team 0, the human's team, so it counts as an ally and gets no
        // market triggers.
        RandomMap.Players.Add(new RandomMap.Player { Team = 0, Civ = "Greek" });
        // "x" is no valid team ID, so setup logs the notice and falls back to team 1, the team of
        // players 2 and 3.
        RandomMap.Variables["EnemyTeamID"] = "x";

        Map.Call(script, "CommonMapSetup", true, false, true);

        Assert.Contains("There wasn't a vaild EnemyTeamID", RandomMap.InfoLines);
        // For player 3, every 20 s while gold is above 1500 and wood below 1000, the looping
        // trigger trades 1000 gold for 800 wood.
        RandomMap.Trigger market = Map.Trigger("UtilsEC_MARKET_P3_gold_wood");
        Assert.True(market.Loop);
        Assert.Equal(new[] { "Always", "Timer 20", "Player Resource 3 gold > 1500", "Player Resource 3 wood < 1000" }, Map.Conditions(market));
        Assert.Equal(new[] { "-1000", "800" }, market.Effects.Select(e => e.Param("Amount")));
        // Players 2 and 3, and not the AI ally on the human's team.
        Assert.Equal(12, Named("UtilsEC_MARKET_").Count);
        Assert.Empty(Named("UtilsEC_MARKET_P4"));

        // Legendary repeat: fortress and tower boosts, walls and towers to age 4, upgrades at least to each tier.
        Assert.Contains(RandomMap.Triggers, t => Map.Modified(t).Contains("Eg_Bldg_Tower Hitpoints 5000"));
        Assert.Equal(new[] { "3001:2", "3011:2", "3002:2", "3012:2", "3003:2", "3013:2", "3004:2", "3114:2" }, Map.TechStatus(Map.Trigger("p2setWallsAndTowersToAge4")));
        // Index 5 is player 3's second tier. As an at-least upgrade it only raises techs, so
        // unlike the tier in the legendary test it sets nothing back to 1.
        Assert.Equal(new[] { "3001:2", "3011:2", "3002:2", "3012:2", "4202:2" }, Map.TechStatus(Named("UtilsCH_UPGRADETECH_")[5]));
        Assert.Contains(RandomMap.Triggers, t => Map.Modified(t).Contains("Nugget_Npc_RaiderChief Hitpoints 1200"));
    }

    [Fact]
    public void WallsAgeSAndForcedAgeUpFollowTheCiv()
    {
        RMScript script = Map.NewScript("Egyptian", "Minoan", "Greek");

        // Players 2 (Egyptian) and 3 (Minoan) get the same wall and tower techs except for
        // 3003–3005, which become 3103–3105 for the Minoan.
        Map.Call(script, "SetWallsAndTowersToAgeS", 2);
        Map.Call(script, "SetWallsAndTowersToAgeS", 3);
        // The arguments are player, then age. Age 3 for player 2 and age 2 for player 3 give
        // triggers with no effects, while age 3 for player 3 sets 4202 and 4203.
        Map.Call(script, "ForcePlayerAgeUp", 2, 3, false);
        Map.Call(script, "ForcePlayerAgeUp", 3, 2, false);
        Map.Call(script, "ForcePlayerAgeUp", 3, 3, false);
        // Player 4 is Greek. Its upgrade trigger is the first UPGRADETECH trigger of this test,
        // hence the name ending in 1001.
        Map.Call(script, "ForcePlayerAgeUp", 4, 0, true);

        Assert.Equal(new[] { "3001:2", "3002:2", "3011:2", "3003:2", "3004:2", "3005:2", "3114:2" }, Map.TechStatus(Map.Trigger("p2setWallsAndTowersToAgeS")));
        Assert.Equal(new[] { "3001:2", "3002:2", "3011:2", "3103:2", "3104:2", "3105:2", "3114:2" }, Map.TechStatus(Map.Trigger("p3setWallsAndTowersToAgeS")));
        Assert.Empty(Map.Trigger("UtilsCeleste_Force_Age_3_P2").Effects);
        Assert.Empty(Map.Trigger("UtilsCeleste_Force_Age_2_P3").Effects);
        Assert.Equal(new[] { "4202:2", "4203:2" }, Map.TechStatus(Map.Trigger("UtilsCeleste_Force_Age_3_P3")));
        // Age 0 upgrades the techs (all back to obtainable) but forces no age.
        Assert.Equal("UtilsCH_UPGRADETECH_1001", RandomMap.Triggers.Last().Name);
        Assert.All(Map.TechStatus(RandomMap.Triggers.Last()), s => Assert.EndsWith(":1", s));
    }
}
