using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Helpers of the tests: a small map setup in the engine stand-in, calls to the script's private
// members, and look-ups in the record.
public static class Map
{
    /// <summary>
    /// Player 0 gaia, player 1 human (Greek), then one AI player per civ given, all on team 1;
    /// the script's civ tables filled as Main fills them first.
    /// </summary>
    public static RMScript NewScript(params string[] aiCivs)
    {
        RandomMap.Reset(640f, 640f, 2f, 1);
        RandomMap.Players.Add(new RandomMap.Player { Civ = "Greek", XMeters = 320f, ZMeters = 320f });
        RandomMap.Players.Add(new RandomMap.Player { Human = true, Civ = "Greek", XMeters = 120f, ZMeters = 560f });
        foreach (string civ in aiCivs)
            RandomMap.Players.Add(new RandomMap.Player { Team = 1, Civ = civ, XMeters = 500f, ZMeters = 300f });
        RMScript script = new RMScript();
        Call(script, "UtilsGT_PreInit");
        return script;
    }

    public static object Call(RMScript script, string name, params object[] args)
    {
        MethodInfo method = typeof(RMScript).GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
            .Single(m => m.Name == name && m.GetParameters().Length == args.Length);
        try
        {
            return method.Invoke(script, args);
        }
        catch (TargetInvocationException e)
        {
            throw e.InnerException;
        }
    }

    public static RandomMap.Trigger Trigger(string name)
    {
        return RandomMap.Triggers.Single(t => t.Name == name);
    }

    public static List<RandomMap.TriggerItem> Effects(RandomMap.Trigger trigger, string name)
    {
        return trigger.Effects.Where(e => e.Name == name).ToList();
    }

    public static List<string> Conditions(RandomMap.Trigger trigger)
    {
        return trigger.Conditions.Select(c => c.Name + string.Concat(c.Params.Select(p => " " + p.Value))).ToList();
    }

    /// <summary>The Set Tech Status effects of a trigger, as "tech:status".</summary>
    public static List<string> TechStatus(RandomMap.Trigger trigger)
    {
        return Effects(trigger, "Set Tech Status").Select(e => e.Param("TechID") + ":" + e.Param("Status")).ToList();
    }

    /// <summary>The Modify ProtoUnit effects of a trigger, as "unit field delta".</summary>
    public static List<string> Modified(RandomMap.Trigger trigger)
    {
        return Effects(trigger, "Modify ProtoUnit")
            .Select(e => e.Param("ProtoUnit") + " " + (RMScript.ModifyProtoUnitFields)int.Parse(e.Param("Field")) + " " + e.Param("Delta")).ToList();
    }
}
