// Does the engine's part for the map script: loads the map setup named on the command line into
// the engine stand-in (stubs/RandomMap), starts the script as the engine does, by calling
// RMScript.Main(), and prints the record of what the script asked for.
using System;
using System.IO;

public static class Program
{
    public static int Main(string[] args)
    {
        if (args.Length != 1)
        {
            Console.Error.WriteLine("usage: dotnet run --project example -- SETUP_FILE");
            return 2;
        }
        try
        {
            MapSetup.Load(args[0]);
        }
        catch (Exception e) when (e is FormatException || e is IOException)
        {
            Console.Error.WriteLine(e.Message);
            return 1;
        }
        new RMScript().Main();
        Console.Write(RandomMap.Record());
        return 0;
    }
}
