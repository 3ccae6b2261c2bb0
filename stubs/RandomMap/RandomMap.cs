// Stand-in for the game engine, which cannot be had here. It is not the engine: it holds the map
// setup it is given (map size, players, variables, scenario areas, external objects, a seed) and
// records what a map script asks for (areas, placed units, armies, triggers with their conditions
// and effects, status texts, Info lines, lighting sets). Nothing is rendered, simulated or checked;
// constraints are kept by name only. Record() prints the whole record as plain text.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;

/// <summary>
/// Keeps all setup and record as static lists shared with Area, Placement and ObjectDef, so a run
/// calls Reset first to set map size, tile size and seed, then fills Players, Variables and
/// ExternalObjects, then runs Main. RandInt includes both bounds; RandFloat scales NextDouble into
/// [min, max). VariableGet returns the default when the name is absent or its text does not parse
/// with the invariant culture. Unit, army and trigger IDs are their indices in their lists. Unit
/// positions are clamped to the map. CreateTrigger makes the new trigger current and gives it an
/// "Always" condition, and RemoveTriggerCondition can drop that condition. Each param setter writes
/// to the last condition or effect of the current trigger, so one must be added first. Record
/// prints setup, status, info, lighting, areas, units, armies and then triggers, in that order.
/// </summary>
public abstract class RandomMap
{
    public abstract void Main();

    // ---------------------------------------------------------------- setup
    public class Player
    {
        public bool Human;
        public bool Spectator;
        public int Team;
        public string Civ = "";
        public float XMeters;
        public float ZMeters;
    }

    public class ExternalObject
    {
        public string Type = "";
        public string Name = "";
        public string Data = "";
        public string Area = "";
        public int Team;
        public int Count;
        public bool ForceToCenter;
        public bool UseQuestTargetIndicator;
        public GroupingRotationType RotationType;
        public bool RotateUnitOrientations;
    }

    public static float MapWidthMeters = 640f;
    public static float MapDepthMeters = 640f;
    public static float MetersPerTile = 2f;
    public static readonly List<Player> Players = new List<Player>();
    public static readonly Dictionary<string, string> Variables = new Dictionary<string, string>();
    public static readonly List<ExternalObject> ExternalObjects = new List<ExternalObject>();
    private static Random random = new Random(0);

    // ---------------------------------------------------------------- record
    public class Unit
    {
        public int Id;
        public string Proto;
        public int Player;
        public float XMeters;
        public float ZMeters;
        public string Def;
    }

    public class Army
    {
        public int Id;
        public int Player;
        public string Name;
        public readonly List<int> Units = new List<int>();
    }

    /// <summary>A trigger condition or effect: its name and its parameters in the order set.</summary>
    public class TriggerItem
    {
        public string Name;
        public readonly List<KeyValuePair<string, string>> Params = new List<KeyValuePair<string, string>>();

        public string Param(string name)
        {
            return Params.Where(p => p.Key == name).Select(p => p.Value).LastOrDefault();
        }
    }

    public class Trigger
    {
        public int Id;
        public string Name;
        public bool Active;
        public bool RunImmediately;
        public bool Loop;
        public int Priority;
        public bool Or;
        public readonly List<TriggerItem> Conditions = new List<TriggerItem>();
        public readonly List<TriggerItem> Effects = new List<TriggerItem>();
    }

    public static readonly List<Area> Areas = new List<Area>();
    public static readonly List<Unit> Units = new List<Unit>();
    public static readonly List<Army> Armies = new List<Army>();
    public static readonly List<Trigger> Triggers = new List<Trigger>();
    public static readonly List<string> StatusTexts = new List<string>();
    public static readonly List<string> InfoLines = new List<string>();
    public static readonly List<string> LightingSets = new List<string>();
    public static string Scenario;
    public static bool SkipBeautify;
    internal static readonly List<Area> PendingAreas = new List<Area>();
    internal static readonly List<ObjectDef> ObjectDefs = new List<ObjectDef>();
    private static Trigger current;

    /// <summary>Clears the setup and the record, and seeds the random numbers.</summary>
    public static void Reset(float mapWidthMeters, float mapDepthMeters, float metersPerTile, int seed)
    {
        MapWidthMeters = mapWidthMeters;
        MapDepthMeters = mapDepthMeters;
        MetersPerTile = metersPerTile;
        random = new Random(seed);
        Players.Clear();
        Variables.Clear();
        ExternalObjects.Clear();
        Areas.Clear();
        Units.Clear();
        Armies.Clear();
        Triggers.Clear();
        StatusTexts.Clear();
        InfoLines.Clear();
        LightingSets.Clear();
        PendingAreas.Clear();
        ObjectDefs.Clear();
        Scenario = null;
        SkipBeautify = false;
        current = null;
    }

    /// <summary>A named area of the scenario, found by FindArea.</summary>
    public static Area AddScenarioArea(string name, float xMeters, float zMeters, float radiusMeters)
    {
        Area area = new Area(name);
        area.SetLocation(XMetersToFraction(xMeters), ZMetersToFraction(zMeters));
        area.SetSize(0f, (float)(Math.PI * radiusMeters * radiusMeters / (MapWidthMeters * MapDepthMeters)));
        area.Build();
        return area;
    }

    internal static string Format(object value)
    {
        return value is float f ? f.ToString(CultureInfo.InvariantCulture) : Convert.ToString(value, CultureInfo.InvariantCulture);
    }

    // ---------------------------------------------------------------- map and players
    protected int cNumberPlayers
    {
        get { return Players.Count; }
    }

    protected int cNumberExternalObjects
    {
        get { return ExternalObjects.Count; }
    }

    public static int RandInt(int min, int max)
    {
        return random.Next(min, max + 1);
    }

    public static float RandFloat(float min, float max)
    {
        return min + (float)random.NextDouble() * (max - min);
    }

    public static bool NoCaseCompare(string a, string b)
    {
        return string.Equals(a, b, StringComparison.OrdinalIgnoreCase);
    }

    public static void Info(string text)
    {
        InfoLines.Add(text);
    }

    public static void SetStatusText(string text, float progress)
    {
        StatusTexts.Add(text + " (" + Format(progress) + ")");
    }

    public static string VariableGet(string name, string defaultValue)
    {
        return Variables.TryGetValue(name, out string value) ? value : defaultValue;
    }

    public static int VariableGet(string name, int defaultValue)
    {
        return Variables.TryGetValue(name, out string value) && int.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out int result) ? result : defaultValue;
    }

    public static float VariableGet(string name, float defaultValue)
    {
        return Variables.TryGetValue(name, out string value) && float.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out float result) ? result : defaultValue;
    }

    public static bool VariableGet(string name, bool defaultValue)
    {
        return Variables.TryGetValue(name, out string value) && bool.TryParse(value, out bool result) ? result : defaultValue;
    }

    public static void InitializeFromScenario(string scenarioFile)
    {
        Scenario = scenarioFile;
    }

    public static void SetSkipBeautify(bool skip)
    {
        SkipBeautify = skip;
    }

    public static void SetLightingSet(string name)
    {
        LightingSets.Add(name);
    }

    public static Area FindArea(string name)
    {
        return Areas.LastOrDefault(a => a.Name == name);
    }

    public static void BuildAllAreas()
    {
        foreach (Area area in PendingAreas.ToList())
            area.Build();
    }

    public static float AreaTilesToFraction(int tiles)
    {
        return tiles * MetersPerTile * MetersPerTile / (MapWidthMeters * MapDepthMeters);
    }

    public static float XTilesToFraction(int tiles)
    {
        return tiles * MetersPerTile / MapWidthMeters;
    }

    public static float XMetersToFraction(float meters)
    {
        return meters / MapWidthMeters;
    }

    public static float ZMetersToFraction(float meters)
    {
        return meters / MapDepthMeters;
    }

    public static float XFractionToMeters(float fraction)
    {
        return fraction * MapWidthMeters;
    }

    public static float ZFractionToMeters(float fraction)
    {
        return fraction * MapDepthMeters;
    }

    private static Player GetPlayer(int player)
    {
        return player >= 0 && player < Players.Count ? Players[player] : new Player();
    }

    public static float PlayerLocXFraction(int player)
    {
        return XMetersToFraction(GetPlayer(player).XMeters);
    }

    public static float PlayerLocZFraction(int player)
    {
        return ZMetersToFraction(GetPlayer(player).ZMeters);
    }

    public static bool IsPlayerHuman(int player)
    {
        return GetPlayer(player).Human;
    }

    public static bool IsPlayerSpectator(int player)
    {
        return GetPlayer(player).Spectator;
    }

    public static int GetPlayerTeam(int player)
    {
        return GetPlayer(player).Team;
    }

    public static string GetPlayerCivName(int player)
    {
        return GetPlayer(player).Civ;
    }

    // ---------------------------------------------------------------- external objects
    private static ExternalObject Extern(int index)
    {
        return ExternalObjects[index];
    }

    public static string ExternObjGetArea(int index) { return Extern(index).Area; }
    public static int ExternObjGetTeam(int index) { return Extern(index).Team; }
    public static string ExternObjGetData(int index) { return Extern(index).Data; }
    public static bool ExternObjGetForceToCenter(int index) { return Extern(index).ForceToCenter; }
    public static string ExternObjGetType(int index) { return Extern(index).Type; }
    public static string ExternObjGetName(int index) { return Extern(index).Name; }
    public static int ExternObjGetCount(int index) { return Extern(index).Count; }
    public static bool ExternObjGetUseQuestTargetIndicator(int index) { return Extern(index).UseQuestTargetIndicator; }
    public static GroupingRotationType ExternObjGetGroupingRotationType(int index) { return Extern(index).RotationType; }
    public static bool ExternObjGetGroupingRotateUnitOrientations(int index) { return Extern(index).RotateUnitOrientations; }

    // ---------------------------------------------------------------- units and armies
    public static int CreateArmy(int player, string name)
    {
        Army army = new Army { Id = Armies.Count, Player = player, Name = name };
        Armies.Add(army);
        return army.Id;
    }

    public static void AddUnitsToArmy(int player, int army, int objectDefID)
    {
        ObjectDef def = ObjectDefs.FirstOrDefault(d => d.mID == objectDefID);
        if (army >= 0 && army < Armies.Count && def != null)
            Armies[army].Units.AddRange(def.PlacedUnits);
    }

    public static void GetUnitPosition(int unit, out float xMeters, out float zMeters)
    {
        Unit found = Units.FirstOrDefault(u => u.Id == unit);
        xMeters = found != null ? found.XMeters : -1f;
        zMeters = found != null ? found.ZMeters : -1f;
    }

    public static string GetTriggerLocationString(float xMeters, float zMeters)
    {
        return Format(xMeters) + "," + Format(zMeters);
    }

    // ---------------------------------------------------------------- triggers
    public static int CreateTrigger(string name)
    {
        return CreateTrigger(name, true, false);
    }

    public static int CreateTrigger(string name, bool active, bool runImmediately)
    {
        return CreateTrigger(name, active, runImmediately, false);
    }

    public static int CreateTrigger(string name, bool active, bool runImmediately, bool loop)
    {
        return CreateTrigger(name, active, runImmediately, loop, 0);
    }

    public static int CreateTrigger(string name, bool active, bool runImmediately, bool loop, int priority)
    {
        return CreateTrigger(name, active, runImmediately, loop, priority, false, false);
    }

    /// <summary>The sixth argument is taken and not kept: no caller says what it means.</summary>
    public static int CreateTrigger(string name, bool active, bool runImmediately, bool loop, int priority, bool unnamed, bool isOR)
    {
        current = new Trigger { Id = Triggers.Count, Name = name, Active = active, RunImmediately = runImmediately, Loop = loop, Priority = priority, Or = isOR };
        current.Conditions.Add(new TriggerItem { Name = "Always" });
        Triggers.Add(current);
        return current.Id;
    }

    public static void SwitchToTrigger(int id) { current = Triggers[id]; }
    public static void SetTriggerActive(bool active) { current.Active = active; }
    public static void SetTriggerRunImmediately(bool runImmediately) { current.RunImmediately = runImmediately; }
    public static void SetTriggerLoop(bool loop) { current.Loop = loop; }
    public static void SetTriggerPriority(int priority) { current.Priority = priority; }
    public static void SetTriggerOr(bool isOR) { current.Or = isOR; }

    public static void RemoveTriggerCondition(string name)
    {
        current.Conditions.RemoveAll(c => c.Name == name);
    }

    private static void SetParam(List<TriggerItem> items, string name, object value)
    {
        items[items.Count - 1].Params.Add(new KeyValuePair<string, string>(name, Format(value)));
    }

    public static void AddTriggerCondition(string name) { current.Conditions.Add(new TriggerItem { Name = name }); }
    public static void SetTriggerConditionParam(string name, string value) { SetParam(current.Conditions, name, value); }
    public static void SetTriggerConditionParamInt(string name, int value) { SetParam(current.Conditions, name, value); }
    public static void SetTriggerConditionParamFloat(string name, float value) { SetParam(current.Conditions, name, value); }
    public static void SetTriggerConditionParamArmy(string name, int player, int army) { SetParam(current.Conditions, name, player + ":" + army); }
    public static void SetTriggerConditionParamUnit(string name, int unit) { SetParam(current.Conditions, name, unit); }

    public static void AddTriggerEffect(string name) { current.Effects.Add(new TriggerItem { Name = name }); }
    public static void SetTriggerEffectParam(string name, string value) { SetParam(current.Effects, name, value); }
    public static void SetTriggerEffectParamInt(string name, int value) { SetParam(current.Effects, name, value); }
    public static void SetTriggerEffectParamFloat(string name, float value) { SetParam(current.Effects, name, value); }
    public static void SetTriggerEffectParamArmy(string name, int player, int army) { SetParam(current.Effects, name, player + ":" + army); }
    public static void SetTriggerEffectParamUnit(string name, int unit) { SetParam(current.Effects, name, unit); }

    // ---------------------------------------------------------------- placement (used by ObjectDef and Grouping)
    internal static int NewUnit(string proto, int player, float xMeters, float zMeters, string def)
    {
        Unit unit = new Unit
        {
            Id = Units.Count,
            Proto = proto,
            Player = player,
            XMeters = Math.Clamp(xMeters, 0f, MapWidthMeters),
            ZMeters = Math.Clamp(zMeters, 0f, MapDepthMeters),
            Def = def
        };
        Units.Add(unit);
        return unit.Id;
    }

    // ---------------------------------------------------------------- the record as text
    public static string Record()
    {
        StringBuilder text = new StringBuilder();
        text.AppendLine("players: " + Players.Count + "; scenario: " + (Scenario ?? "(none)") + "; skip beautify: " + SkipBeautify);
        foreach (string status in StatusTexts)
            text.AppendLine("status: " + status);
        foreach (string line in InfoLines)
            text.AppendLine("info: " + line);
        foreach (string set in LightingSets)
            text.AppendLine("lighting set: " + set);
        foreach (Area area in Areas)
            text.AppendLine("area \"" + area.Name + "\" at " + Format(XFractionToMeters(area.XFraction)) + "," + Format(ZFractionToMeters(area.ZFraction))
                + (area.Settings.Count > 0 ? ": " + string.Join(" ", area.Settings) : ""));
        foreach (Unit unit in Units)
            text.AppendLine("unit " + unit.Id + " " + unit.Proto + " player " + unit.Player + " at " + Format(unit.XMeters) + "," + Format(unit.ZMeters) + " (" + unit.Def + ")");
        foreach (Army army in Armies)
            text.AppendLine("army " + army.Id + " \"" + army.Name + "\" player " + army.Player + ": units " + string.Join(" ", army.Units));
        foreach (Trigger trigger in Triggers)
        {
            text.AppendLine("trigger " + trigger.Id + " \"" + trigger.Name + "\" active=" + trigger.Active + " runImmediately=" + trigger.RunImmediately
                + " loop=" + trigger.Loop + " priority=" + trigger.Priority + " or=" + trigger.Or);
            foreach (TriggerItem condition in trigger.Conditions)
                text.AppendLine("  condition " + Describe(condition));
            foreach (TriggerItem effect in trigger.Effects)
                text.AppendLine("  effect " + Describe(effect));
        }
        return text.ToString();
    }

    private static string Describe(TriggerItem item)
    {
        return "\"" + item.Name + "\"" + string.Concat(item.Params.Select(p => " " + p.Key + "=" + p.Value));
    }
}
