/*
 * Checks the map-building helpers: nugget guardian tiers, the region terrain picker through the
 * shipwreck, paths split into pieces, random animal picks, hunting areas, external objects and
 * player areas. Each test builds a fresh map with Map.NewScript and calls a helper. It then checks
 * the areas, units and triggers left in the RandomMap record, often measuring distances in meters
 * from an area's centre.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Xunit;

// The map-building helpers: the terrain picker, the nugget tiers, paths, animal picks, hunting areas, player areas and external objects.
public class MapBuildingTests
{
    [Fact]
    public void NuggetGuardiansGrowOneTierEveryFiveLevels()
    {
        RMScript script = Map.NewScript("Greek");
        // A second human as player 3, so every tier condition must check both player 1 and player
        // 3.
        RandomMap.Players.Add(new RandomMap.Player { Human = true, Civ = "Greek" });

        // The second call adds nothing: the record still holds only the five tier triggers from
        // the first call.
        Map.Call(script, "UtilsGT_Init");
        Map.Call(script, "UtilsGT_Init");

        Assert.Equal(new[] { "GT_NuggetTier1001", "GT_NuggetTier1002", "GT_NuggetTier1003", "GT_NuggetTier1004", "GT_NuggetTier1005" },
            RandomMap.Triggers.Select(t => t.Name));
        // Index 3 is the fourth tier. Starting at level 20 and adding 5 per tier gives 20 + 3 × 5
        // = 35 in its conditions, and its quest var is set to 4.
        RandomMap.Trigger tier = RandomMap.Triggers[3];
        Assert.False(tier.RunImmediately);
        Assert.Equal(new[] { "Always", "Player Level 1 >= 35", "Player Level 3 >= 35" }, Map.Conditions(tier));
        Assert.Equal("4", Map.Effects(tier, "Quest Var Set").Single().Param("Value"));
        Assert.Contains("Nugget_Npc_Hippikon Hitpoints 450", Map.Modified(tier));
        Assert.Contains("Nugget_Npc_Hippikon HandBonusVsBuilding 0.55", Map.Modified(tier));
        Assert.Contains("Nugget_Npc_BanditArcher RangedBonusVsAbstractArcher 0.55", Map.Modified(tier));
        // The first tier waits for level 20 and gives the raider chief a ranged bonus of 0.15.
        Assert.Equal(new[] { "Always", "Player Level 1 >= 20", "Player Level 3 >= 20" }, Map.Conditions(RandomMap.Triggers[0]));
        Assert.Contains("Nugget_Npc_RaiderChief RangedBonusVsBuilding 0.15", Map.Modified(RandomMap.Triggers[0]));
    }

    [Fact]
    public void TerrainPickerGivesTheShipwreckItsRegionsNames()
    {
        RMScript known = Map.NewScript();
        Map.Call(known, "createRandomMapClasses");
        // The upper-case region name still matches, since no info line is logged.
        Map.Call(known, "GetTerrain", "GREEK INLAND");
        Assert.Empty(RandomMap.InfoLines);

        RMScript unknown = Map.NewScript();
        Map.Call(unknown, "createRandomMapClasses");
        // An unknown region falls back to the first terrain entry. The shipwreck then takes its
        // island mix and forest from that entry.
        Map.Call(unknown, "GetTerrain", "Atlantis");
        Map.Call(unknown, "placeShipwreck");

        Assert.Equal("GetTerrain: No terrain for region [Atlantis], taking the first one", RandomMap.InfoLines[0]);
        Assert.Contains("Mix(Greek Inland Grass)", RandomMap.FindArea("shipwreckIsland0").Settings);
        Assert.Contains("ForestType(Greek Inland Oak Forest)", RandomMap.FindArea("shipwreckIslandForest0").Settings);
        // The boat belongs to player 6, and two villagers are placed with it.
        RandomMap.Unit ship = RandomMap.Units.Single(u => u.Proto == "GR_Civ_UtilityBoat");
        Assert.Equal(6, ship.Player);
        Assert.Equal(2, RandomMap.Units.Count(u => u.Proto == "Gr_Civ_Villager"));
        // The wreck trigger has exactly two parameters: the boat's unit ID and 95. removeShip
        // turns off the repeating move trigger by that trigger's ID.
        Assert.Equal(new[] { ship.Id.ToString(), "95" }, Map.Trigger("SetWreckedShip").Effects.Single().Params.Select(p => p.Value));
        Assert.Equal(Map.Trigger("repeatShipMove").Id.ToString(), Map.Effects(Map.Trigger("removeShip"), "Disable Trigger").Single().Param("EventID"));
    }

    [Fact]
    public void PathsRunFromTheFirstWaypointToTheLastWithNoGap()
    {
        RMScript script = Map.NewScript();
        Map.Call(script, "createRandomMapClasses");
        // Three waypoints make two legs, and 3 pieces per leg give the six path areas counted
        // below.
        List<RMScript.InfluencePoint> waypoints = new List<RMScript.InfluencePoint> { new RMScript.InfluencePoint(0.1f, 0.1f), new RMScript.InfluencePoint(0.5f, 0.5f), new RMScript.InfluencePoint(0.9f, 0.2f) };

        Map.Call(script, "createPath", waypoints, 3, "road", "dirt", 0.01f, 0.02f, 0.5f, 2, 0f);

        List<Area> pieces = RandomMap.Areas.Where(a => a.Settings.Contains("Class(path)")).ToList();
        Assert.Equal(6, pieces.Count);
        float x = 0.1f, z = 0.1f;
        // x and z carry the end of the previous piece, so each piece must start where the last one
        // ended, with its area centred on the segment's midpoint.
        foreach (Area piece in pieces)
        {
            float[] ends = piece.Settings.Single(s => s.StartsWith("InfluenceSegment(")).TrimEnd(')').Split('(')[1].Split(',')
                .Select(v => float.Parse(v, CultureInfo.InvariantCulture)).ToArray();
            RMScript.InfluenceSegment segment = new RMScript.InfluenceSegment(ends[0], ends[1], ends[2], ends[3]);
            segment.GetPoint(0f, out float startX, out float startZ);
            Assert.Equal(x, startX, 5);
            Assert.Equal(z, startZ, 5);
            segment.GetMidpoint(out float midX, out float midZ);
            Assert.Equal((midX, midZ), (piece.XFraction, piece.ZFraction));
            segment.GetPoint(1f, out x, out z);
        }
        // After the loop, x and z hold the last piece's end, which must be the last waypoint.
        Assert.Equal(0.9f, x, 5);
        Assert.Equal(0.2f, z, 5);
    }

    [Fact]
    public void RandomAnimalPicksSkipTheEntriesThatExcludeTheRegion()
    {
        Map.NewScript();
        // Bear and Walrus exclude Norse Tundra and Boar excludes only Greek Inland, so in Norse
        // Tundra only Boar and Wolf may be picked.
        List<string> notHere = new List<string> { "Norse Tundra" };
        List<RMScript.AnimalCollective.AnimalData> animals = new List<RMScript.AnimalCollective.AnimalData>
        {
            new RMScript.AnimalCollective.AnimalData { Protounit = "Bear", ExcludeList = notHere },
            new RMScript.AnimalCollective.AnimalData { Protounit = "Wolf" },
            new RMScript.AnimalCollective.AnimalData { Protounit = "Boar", ExcludeList = new List<string> { "Greek Inland" } },
            new RMScript.AnimalCollective.AnimalData { Protounit = "Walrus", ExcludeList = notHere },
        };

        HashSet<string> picked = new HashSet<string>();
        // Each draw uses a new AnimalCollective. 200 draws make it very likely that both allowed
        // animals appear, so the set must equal exactly those two.
        for (int i = 0; i < 200; i++)
            picked.Add(new RMScript.AnimalCollective().GetRandomAnimalData(animals, "Norse Tundra").Protounit);

        Assert.Equal(new[] { "Boar", "Wolf" }, picked.OrderBy(p => p));
    }

    [Fact]
    public void HuntingAreasPlaceTheirHerdAndDecorations()
    {
        Map.NewScript();
        // A deer hunting area in Greek Inland with 4 animals.
        RMScript.DeerHuntingArea deer = new RMScript.DeerHuntingArea("Greek Inland", 4);

        Assert.True(deer.Place());

        Area area = RandomMap.FindArea(deer.MainArea.Name);
        Assert.Contains("TerrainType(Greek\\forestfloor21_df)", area.Settings);
        Assert.True(deer.Animals.CreateHerd);
        Assert.Equal(4, RandomMap.Units.Count(u => u.Proto == "deer" && u.Player == 0));
        // Each deer must stand within the area's radius plus 1.01 m of its centre, with the centre
        // converted from fractions to meters.
        Assert.All(RandomMap.Units.Where(u => u.Proto == "deer"), u => Assert.InRange(
            Math.Sqrt(Math.Pow(u.XMeters - RandomMap.XFractionToMeters(area.XFraction), 2) + Math.Pow(u.ZMeters - RandomMap.ZFractionToMeters(area.ZFraction), 2)),
            0, area.RadiusMeters() + 1.01));
        // The numbers of trees and of bushes or rocks vary from run to run, so only ranges are
        // checked.
        Assert.InRange(RandomMap.Units.Count(u => u.Proto == "TreeGreekOak"), 1, 2);
        Assert.InRange(RandomMap.Units.Count(u => u.Proto == "Env_GreekBush" || u.Proto == "Env_GreekRocks"), 1, 3);

        // The generic area has no Indian branch and takes the Greek default.
        RandomMap.Units.Clear();
        // Indian Marsh has no branch of its own in the generic area, so the terrain and the pine
        // trees are the Greek default ones.
        RMScript.GenericHuntingArea elephants = new RMScript.GenericHuntingArea("Indian Marsh", "Elephant", 2);
        Assert.True(elephants.Place());
        // Skip(1) leaves out the area's first setting before the terrain type is looked for.
        Assert.Contains("TerrainType(Greek\\forestfloor11_df)", elephants.MainArea.Settings.Skip(1));
        Assert.Equal(2, RandomMap.Units.Count(u => u.Proto == "Elephant"));
        Assert.InRange(RandomMap.Units.Count(u => u.Proto == "TreeGreekPine"), 1, 2);
    }

    [Fact]
    public void ExternalObjectsSkipBadEntriesAndHonourTheAreasCenterSetting()
    {
        RMScript script = Map.NewScript();
        // The Camp area is at (100, 200) m with a radius of 10.
        RandomMap.AddScenarioArea("Camp", 100f, 200f, 10f);
        // Lost names an area that does not exist, NoTeam has team -1, NoData has empty data and
        // None has a count of 0. All four are skipped, so only the tents group places a unit.
        RandomMap.ExternalObjects.Add(new RandomMap.ExternalObject { Type = "proto", Name = "Lost", Data = "A", Area = "Nowhere", Team = 1, Count = 1 });
        RandomMap.ExternalObjects.Add(new RandomMap.ExternalObject { Type = "proto", Name = "NoTeam", Data = "B", Area = "Camp", Team = -1, Count = 1 });
        RandomMap.ExternalObjects.Add(new RandomMap.ExternalObject { Type = "proto", Name = "NoData", Data = "", Area = "Camp", Team = 1, Count = 1 });
        RandomMap.ExternalObjects.Add(new RandomMap.ExternalObject { Type = "proto", Name = "None", Data = "C", Area = "Camp", Team = 1, Count = 0 });
        RandomMap.ExternalObjects.Add(new RandomMap.ExternalObject { Type = "group", Name = "Tents", Data = "Winter_Tents", Area = "Camp", Team = 2, Count = 1 });
        // With the centre setting on, the tents go to the Camp's exact location, and their team
        // value 2 becomes the owning player.
        Map.Call(script, "SetQuestTargetPlaceAtCenter", "Camp", true);

        Map.Call(script, "PlaceExternalObjects", new Class("questTargets"), 0f);

        RandomMap.Unit tents = RandomMap.Units.Single();
        Assert.Equal(("Winter_Tents", 2, 100f, 200f), (tents.Proto, tents.Player, tents.XMeters, tents.ZMeters));
    }

    [Fact]
    public void PlayerAreasPlaceAtTheirCenterUnderTheNamesTheyAreBuiltWith()
    {
        // The AI player 2 gets no area, so the human player 3 builds "Player2".
        RMScript script = Map.NewScript("Egyptian");
        RandomMap.Players.Add(new RandomMap.Player { Human = true, Civ = "Greek", XMeters = 500f, ZMeters = 100f });
        RandomMap.ExternalObjects.Add(new RandomMap.ExternalObject { Type = "proto", Name = "Banner", Data = "Qst_Banner", Area = "Player2", Team = 1, Count = 1 });

        Map.Call(script, "CreatePlayerAreas", new Class("playerAreas"), 400);
        Map.Call(script, "PlaceExternalObjects", new Class("questTargets"), 0f);

        Assert.Equal(new[] { "Player1", "Player2" }, RandomMap.Areas.Select(a => a.Name));
        RandomMap.Unit banner = RandomMap.Units.Single();
        // The banner is placed in area Player2 and lands on human player 3's start position (500,
        // 100).
        Assert.Equal((500f, 100f), (banner.XMeters, banner.ZMeters));
    }
}
