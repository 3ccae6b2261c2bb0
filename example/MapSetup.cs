// Reads a map-setup file into the engine stand-in. One item a line; '#' starts a comment:
//   map WIDTH DEPTH METERS_PER_TILE SEED          first, if given: clears the setup
//   player ID gaia|human|ai|spectator TEAM CIV X Z  ids in order from 0, start location in meters
//   var NAME VALUE                                 the rest of the line is the value
//   area NAME X Z RADIUS                           a named scenario area, in meters
//   extern proto|group NAME DATA AREA TEAM COUNT [center] [indicator] [random] [rotate]
using System;
using System.Globalization;
using System.IO;
using System.Text.RegularExpressions;

/// <summary>
/// Reads a line-based setup text into RandomMap's static state. Load resets the map to defaults,
/// strips comments and blank lines, and splits each remaining line on whitespace. It hands each
/// line to Apply, which looks at the first word and resets the map, appends a player, sets a
/// variable, adds a scenario area or appends an external object. Any FormatException or
/// IndexOutOfRangeException from a line is rethrown as a FormatException that names the path and
/// the 1-based line number.
/// </summary>
public static class MapSetup
{
    public static void Load(string path)
    {
        // A file with no map line keeps a 640 by 640 map at 2 per tile with seed 0.
        RandomMap.Reset(640f, 640f, 2f, 0);
        string[] lines = File.ReadAllLines(path);
        for (int n = 0; n < lines.Length; n++)
        {
            // Everything from the first '#' on is cut before any parsing, so a var value can't
            // contain '#': 'var a x#y' stores just 'x'.
            string line = lines[n].Split('#')[0].Trim();
            if (line.Length == 0)
                continue;
            try
            {
                // A null separator array splits on any whitespace and RemoveEmptyEntries drops
                // runs of it, so f[0] is the first word. The whole line is passed as well so that
                // var can keep the spaces inside its value.
                Apply(line, line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries));
            }
            catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException)
            {
                // n + 1 counts comment and blank lines too, so the number matches the file. An
                // OverflowException from a number too large for int is not one of the two caught
                // types and passes through unwrapped.
                throw new FormatException(path + " line " + (n + 1) + ": " + e.Message, e);
            }
        }
    }

    private static void Apply(string line, string[] f)
    {
        // Reading a field past the end throws IndexOutOfRangeException, which Load reports with
        // the line. Extra fields on map, player and area lines are ignored.
        switch (f[0])
        {
            case "map":
                RandomMap.Reset(Number(f[1]), Number(f[2]), Number(f[3]), Whole(f[4]));
                break;
            case "player":
                // The id must equal the number of players added so far, so ids run 0, 1, 2 in file
                // order, and a gap or a repeat fails.
                if (Whole(f[1]) != RandomMap.Players.Count)
                    throw new FormatException("player " + f[1] + " is out of order");
                if (Array.IndexOf(new[] { "gaia", "human", "ai", "spectator" }, f[2]) < 0)
                    throw new FormatException("unknown kind of player: " + f[2]);
                // gaia and ai both leave Human and Spectator false.
                RandomMap.Players.Add(new RandomMap.Player
                {
                    Human = f[2] == "human",
                    Spectator = f[2] == "spectator",
                    Team = Whole(f[3]),
                    Civ = f[4],
                    XMeters = Number(f[5]),
                    ZMeters = Number(f[6]),
                });
                break;
            case "var":
                // The pattern runs on the line rather than on f, so the value keeps its inner
                // spaces. Because the line was trimmed, 'var x' with no value fails to match.
                Match var = Regex.Match(line, @"^var\s+(\S+)\s+(.*)$");
                if (!var.Success)
                    throw new FormatException("var needs a name and a value");
                // A later var line with the same name replaces the earlier value.
                RandomMap.Variables[var.Groups[1].Value] = var.Groups[2].Value;
                break;
            case "area":
                RandomMap.AddScenarioArea(f[1], Number(f[2]), Number(f[3]), Number(f[4]));
                break;
            case "extern":
                RandomMap.ExternalObject external = new RandomMap.ExternalObject
                {
                    Type = f[1],
                    Name = f[2],
                    Data = f[3],
                    Area = f[4],
                    Team = Whole(f[5]),
                    Count = Whole(f[6]),
                };
                // Fields from index 7 on are optional flags in any order; repeating a flag just
                // sets it again.
                for (int i = 7; i < f.Length; i++)
                {
                    switch (f[i])
                    {
                        case "center": external.ForceToCenter = true; break;
                        case "indicator": external.UseQuestTargetIndicator = true; break;
                        case "random": external.RotationType = GroupingRotationType.Random; break;
                        case "rotate": external.RotateUnitOrientations = true; break;
                        default: throw new FormatException("unknown extern flag: " + f[i]);
                    }
                }
                RandomMap.ExternalObjects.Add(external);
                break;
            default:
                throw new FormatException("unknown item: " + f[0]);
        }
    }

    /// <summary>
    /// The invariant culture keeps '.' as the decimal separator on any machine, so '2.5' always
    /// parses.
    /// </summary>
    private static float Number(string text)
    {
        return float.Parse(text, NumberStyles.Float, CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// NumberStyles.Integer allows a sign but no decimal point, so '2.0' throws FormatException.
    /// </summary>
    private static int Whole(string text)
    {
        return int.Parse(text, NumberStyles.Integer, CultureInfo.InvariantCulture);
    }
}
