// Stand-in for a person with an Android phone: boots SolmeMex Droid on the headless device (stubs/Android), starts its
// launcher activity, then reads commands from stdin, one a line, and after each waits until idle and prints the screen.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Android.Headless;

static class Program
{
    static readonly TimeSpan Limit = TimeSpan.FromSeconds(30);

    static int Main(string[] args)
    {
        var dataDir = Path.Combine(Path.GetTempPath(), "solmemex-device-" + Guid.NewGuid().ToString("N").Substring(0, 8));
        for (var i = 0; i < args.Length; i++)
            if (args[i] == "--data" && i + 1 < args.Length) dataDir = args[++i];
        Device.Boot(typeof(SolmeMex.Droid.Resource).Assembly, dataDir);
        Console.WriteLine("data: " + Device.DataDir);
        if (Device.Launcher == null) Console.WriteLine("error: the app has no MainLauncher activity");
        else Device.Start(Device.Launcher.FullName, null);
        PrintScreen();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            line = line.Trim();
            if (line.Length == 0 || line.StartsWith("#")) continue;
            if (line == "quit") break;
            Console.WriteLine("> " + line);
            try { Run(line); }
            catch (Exception e) { Console.WriteLine("error: " + e.Message); }
            PrintScreen();
        }
        return 0;
    }

    static void PrintScreen()
    {
        if (!Device.WaitIdle(Limit)) Console.WriteLine("(still busy after " + Limit.TotalSeconds + " s)");
        Console.Write(Device.Screen());
        Console.Out.Flush();
    }

    static void Run(string line)
    {
        var space = line.IndexOf(' ');
        var command = space < 0 ? line : line.Substring(0, space);
        var rest = space < 0 ? "" : line.Substring(space + 1).Trim();
        var words = rest.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        string Arg(int i) => i < words.Length ? words[i] : throw new ArgumentException("usage: " + Usage(command));
        string Tail() => rest.Substring(Arg(0).Length).Trim();
        switch (command)
        {
            case "screen": break;
            case "tap": Device.Tap(rest.Length > 0 ? rest : Arg(0)); break;
            case "type": Device.Type(Arg(0), Tail()); break;
            case "ime": Device.Ime(Arg(0)); break;
            case "item": Device.Item(Arg(0), int.Parse(Arg(1))); break;
            case "check": Device.Check(Arg(0)); break;
            case "seek": Device.Seek(Arg(0), int.Parse(Arg(1))); break;
            case "sign": Device.Sign(Arg(0)); break;
            case "answer": Device.Answer(rest); break;
            case "gps": Device.GpsFix = (double.Parse(Arg(0), CultureInfo.InvariantCulture), double.Parse(Arg(1), CultureInfo.InvariantCulture)); break;
            case "back": Device.Back(); break;
            case "start":
                var extras = new Dictionary<string, string>();
                foreach (var pair in words.Skip(1))
                {
                    var eq = pair.IndexOf('=');
                    if (eq <= 0) throw new ArgumentException("usage: " + Usage(command));
                    extras[pair.Substring(0, eq)] = pair.Substring(eq + 1);
                }
                Device.Start(Arg(0), extras);
                break;
            default: throw new ArgumentException("unknown command '" + command + "'");
        }
    }

    static string Usage(string command)
    {
        switch (command)
        {
            case "tap": return "tap <id|button text>";
            case "type": return "type <id> <text>";
            case "item": return "item <id> <n>";
            case "seek": return "seek <id> <n>";
            case "gps": return "gps <lat> <lon>";
            case "start": return "start <Activity> [key=value ...]";
            default: return command + " <id>";
        }
    }
}
