// Stand-in for the game engine's map types (see RandomMap.cs): areas, object definitions,
// groupings, classes and constraints. Each keeps what the script set on it, by name; an area is
// recorded when it is built, and a placement creates units in the record.
using System;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Each area adds itself to RandomMap.PendingAreas when it is constructed, and Build moves it into
/// RandomMap.Areas; an area whose X or Z fraction is still negative (unset) first gets a random
/// location in 0 to 1. Every area setter only appends a "Name(values)" string to Settings,
/// formatted with RandomMap.Format; SetSize and SetLocation also keep the numbers that RadiusMeters
/// and placement read. For Placement, each Place round draws a random angle and a distance between
/// the minimum and the maximum plus spread. It then creates each item's count of units through
/// RandomMap.NewUnit, each one jittered by up to the largest cluster distance added. ObjectDef IDs
/// come from a static counter that Reset does not clear, and AddUnitsToArmy looks them up through
/// RandomMap.ObjectDefs.
/// </summary>
public enum ElevationType
{
    ELEVATION_NONE,
}

public enum GroupingRotationType
{
    None,
    Random,
}

public class Class
{
    public readonly string Name;

    public Class(string name)
    {
        Name = name;
    }
}

/// <summary>Kept by name only: the stand-in does not enforce constraints.</summary>
public class Constraint
{
    public readonly string Name;
    public float BufferDistance;

    public Constraint(string name)
    {
        Name = name;
    }

    public void SetBufferDistance(float distance)
    {
        BufferDistance = distance;
    }
}

public class ClassDistanceConstraint : Constraint
{
    public ClassDistanceConstraint(string name, Class avoided, float distance) : base(name) { }
}

public class TypeDistanceConstraint : Constraint
{
    public TypeDistanceConstraint(string name, string type, float distance) : base(name) { }
}

public class TerrainDistanceConstraint : Constraint
{
    public TerrainDistanceConstraint(string name, string terrain, bool passable, float distance) : base(name) { }
}

public class TerrainMaxDistanceConstraint : Constraint
{
    public TerrainMaxDistanceConstraint(string name, string terrain, bool passable, float distance) : base(name) { }
}

public class AreaMaxDistanceConstraint : Constraint
{
    public AreaMaxDistanceConstraint(string name, Area area, float distance) : base(name) { }
}

public class EdgeDistanceConstraint : Constraint
{
    public EdgeDistanceConstraint(string name, Area area, float distance) : base(name) { }
}

public class EdgeMaxDistanceConstraint : Constraint
{
    public EdgeMaxDistanceConstraint(string name, Area area, float distance) : base(name) { }
}

public class BoxConstraint : Constraint
{
    public BoxConstraint(string name, float xFraction1, float zFraction1, float xFraction2, float zFraction2) : base(name) { }
}

public class Area
{
    public readonly string Name;
    public readonly List<string> Settings = new List<string>();
    public float XFraction = -1f;
    public float ZFraction = -1f;
    public float MaxSizeFraction;
    public bool Built;

    public Area(string name)
    {
        Name = name;
        RandomMap.PendingAreas.Add(this);
    }

    private void Set(string what, params object[] values)
    {
        Settings.Add(what + "(" + string.Join(",", values.Select(RandomMap.Format)) + ")");
    }

    public void SetTerrainType(string type) { Set("TerrainType", type); }
    public void SetCoherence(float coherence) { Set("Coherence", coherence); }
    public void SetSmoothDistance(int distance) { Set("SmoothDistance", distance); }
    public void SetAsPlayersArea(int player) { Set("PlayersArea", player); }
    public void AddToClass(Class added) { Set("Class", added.Name); }
    public void AddConstraint(Constraint constraint) { Set("Constraint", constraint.Name); }
    public void SetMinBlobs(int blobs) { Set("MinBlobs", blobs); }
    public void SetMaxBlobs(int blobs) { Set("MaxBlobs", blobs); }
    public void SetMinBlobDistance(float distance) { Set("MinBlobDistance", distance); }
    public void SetMaxBlobDistance(float distance) { Set("MaxBlobDistance", distance); }
    public void SetBlobParams(int minBlobs, int maxBlobs, float minDistance, float maxDistance) { Set("BlobParams", minBlobs, maxBlobs, minDistance, maxDistance); }
    public void SetBaseHeight(float height) { Set("BaseHeight", height); }
    public void SetHeightBlend(int blend) { Set("HeightBlend", blend); }
    public void SetElevationType(ElevationType type) { Set("ElevationType", type); }
    public void SetElevationRelative(bool relative) { Set("ElevationRelative", relative); }
    public void SetElevationEdgeFalloffDist(float distance) { Set("ElevationEdgeFalloffDist", distance); }
    public void SetElevationNoiseParams(float frequency, int octaves, float persistence, float variation, float bias) { Set("ElevationNoise", frequency, octaves, persistence, variation, bias); }
    public void SetWaterType(string type) { Set("WaterType", type); }
    public void SetMix(string mix) { Set("Mix", mix); }
    public void SetForestType(string type) { Set("ForestType", type); }
    public void SetForestDensity(float density) { Set("ForestDensity", density); }
    public void SetForestClumpiness(float clumpiness) { Set("ForestClumpiness", clumpiness); }
    public void SetForestUnderbrush(float underbrush) { Set("ForestUnderbrush", underbrush); }
    public void SetCliffType(string type) { Set("CliffType", type); }
    public void SetCliffEdge(int count, float size, float variance, float spacing, int mapEdge) { Set("CliffEdge", count, size, variance, spacing, mapEdge); }
    public void SetCliffHeight(float height, float variance, float ramp, bool clampHighEdge) { Set("CliffHeight", height, variance, ramp, clampHighEdge); }
    public void SetConstraintBufferParameters(float buffer, float minimum, float maximum) { Set("ConstraintBuffer", buffer, minimum, maximum); }
    public void AddInfluencePoint(float xFraction, float zFraction) { Set("InfluencePoint", xFraction, zFraction); }
    public void AddInfluenceSegment(float xFraction1, float zFraction1, float xFraction2, float zFraction2) { Set("InfluenceSegment", xFraction1, zFraction1, xFraction2, zFraction2); }
    public void SetQuest(bool quest) { Set("Quest", quest); }
    public void SetWarnFailure(bool warn) { Set("WarnFailure", warn); }

    public void SetSize(float minFraction, float maxFraction)
    {
        MaxSizeFraction = maxFraction;
        Set("Size", minFraction, maxFraction);
    }

    public void SetLocation(float xFraction, float zFraction)
    {
        XFraction = xFraction;
        ZFraction = zFraction;
    }

    public void SetToPlayerLoc(int player)
    {
        SetLocation(RandomMap.PlayerLocXFraction(player), RandomMap.PlayerLocZFraction(player));
    }

    /// <summary>
    /// Records the area under its name, so FindArea finds it, and succeeds. An area with no location
    /// gets a random one.
    /// </summary>
    public bool Build()
    {
        if (!Built)
        {
            if (XFraction < 0f || ZFraction < 0f)
                SetLocation(RandomMap.RandFloat(0f, 1f), RandomMap.RandFloat(0f, 1f));
            Built = true;
            RandomMap.PendingAreas.Remove(this);
            RandomMap.Areas.Add(this);
        }
        return true;
    }

    /// <summary>The radius, in meters, of a round area of the largest size set.</summary>
    public float RadiusMeters()
    {
        return (float)Math.Sqrt(MaxSizeFraction * RandomMap.MapWidthMeters * RandomMap.MapDepthMeters / Math.PI);
    }
}

/// <summary>What ObjectDef and Grouping share: items that placements turn into units.</summary>
public abstract class Placement
{
    public readonly string Name;
    public readonly List<string> Classes = new List<string>();
    public readonly List<string> Constraints = new List<string>();
    public readonly List<int> PlacedUnits = new List<int>();
    protected readonly List<KeyValuePair<string, int>> Items = new List<KeyValuePair<string, int>>();
    protected float MinDistance;
    protected float MaxDistance;
    private float clusterDistance;

    protected Placement(string name)
    {
        Name = name;
    }

    public void AddToClass(Class added) { Classes.Add(added.Name); }
    public void AddConstraint(Constraint constraint) { Constraints.Add(constraint.Name); }

    /// <summary>An item with an empty proto name is not added.</summary>
    public bool AddItem(string proto, int count, float clusterDistance)
    {
        if (string.IsNullOrEmpty(proto))
            return false;
        Items.Add(new KeyValuePair<string, int>(proto, count));
        this.clusterDistance = Math.Max(this.clusterDistance, clusterDistance);
        return true;
    }

    /// <summary>
    /// Places every item times times, each time at a random spot between the minimum and maximum
    /// distance (plus spread) from the point; returns how many times it placed.
    /// </summary>
    protected int Place(int player, float xMeters, float zMeters, float spread, int times)
    {
        if (Items.Count == 0)
            return 0;
        for (int time = 0; time < times; time++)
        {
            double angle = RandomMap.RandFloat(0f, 2f * (float)Math.PI);
            float distance = RandomMap.RandFloat(MinDistance, MaxDistance + spread);
            float x = xMeters + distance * (float)Math.Cos(angle);
            float z = zMeters + distance * (float)Math.Sin(angle);
            foreach (KeyValuePair<string, int> item in Items)
            {
                for (int n = 0; n < item.Value; n++)
                    PlacedUnits.Add(RandomMap.NewUnit(item.Key, player, x + RandomMap.RandFloat(-clusterDistance, clusterDistance),
                        z + RandomMap.RandFloat(-clusterDistance, clusterDistance), Name));
            }
        }
        return times;
    }

    public void PlaceInArea(int player, Area area, int count)
    {
        Place(player, RandomMap.XFractionToMeters(area.XFraction), RandomMap.ZFractionToMeters(area.ZFraction), area.RadiusMeters(), count);
    }

    public void PlaceAtAreaLoc(int player, Area area, int count)
    {
        Place(player, RandomMap.XFractionToMeters(area.XFraction), RandomMap.ZFractionToMeters(area.ZFraction), 0f, count);
    }
}

public class ObjectDef : Placement
{
    private static int nextID;
    public int mID;
    public bool CreateHerd;
    public string QuestTargetIndicator;

    public ObjectDef(string name) : base(name)
    {
        mID = nextID++;
        RandomMap.ObjectDefs.Add(this);
    }

    public void SetMinDistance(float distance) { MinDistance = distance; }
    public void SetMaxDistance(float distance) { MaxDistance = distance; }
    public void SetCreateHerd(bool herd) { CreateHerd = herd; }
    public void SetQuestTargetIndicator(string indicator) { QuestTargetIndicator = indicator; }

    public int PlaceAtLoc(int player, float xFraction, float zFraction, int times)
    {
        return Place(player, RandomMap.XFractionToMeters(xFraction), RandomMap.ZFractionToMeters(zFraction), 0f, times);
    }

    public int GetNumberUnitsPlaced()
    {
        return PlacedUnits.Count;
    }

    /// <summary>The unit placed at that index, or -1 when there is none.</summary>
    public int GetUnitPlaced(int index)
    {
        return index >= 0 && index < PlacedUnits.Count ? PlacedUnits[index] : -1;
    }
}

/// <summary>A grouping file placed as one unit named by its data.</summary>
public class Grouping : Placement
{
    public bool PlaceOffMapOK;
    public GroupingRotationType RotationType;
    public bool RotateUnitOrientations;

    public Grouping(string name, string data) : base(name)
    {
        AddItem(data, 1, 0f);
    }

    public void SetGroupingPlaceOffMapOK(bool ok) { PlaceOffMapOK = ok; }
    public void SetRotationType(GroupingRotationType type) { RotationType = type; }
    public void SetRotateUnitOrientations(bool rotate) { RotateUnitOrientations = rotate; }
}
