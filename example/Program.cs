// The engine's part: a console host. Usage: Example <screen>[:key=value,...] [Method | Method:value | field=text]...
// It pushes the screen through UIManager as the game does, applies each argument in order and prints
// every active text and image of the screens and popups.
using System;
using System.IO;
using MisaFen;

public static class Program
{
    public static int Main(string[] args)
    {
        if (args.Length == 0)
        {
            Console.Error.WriteLine("Usage: Example <screen>[:key=value,...] [Method | Method:value | field=text]...");
            return 1;
        }
        string saveFolder = null;
        if (string.IsNullOrEmpty(Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH")))
        {
            saveFolder = Path.Combine(Path.GetTempPath(), "example-save-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(saveFolder);
            File.Copy(Path.Combine(AppContext.BaseDirectory, "SampleSave", PlayerInfoScript.SaveFileName), Path.Combine(saveFolder, PlayerInfoScript.SaveFileName));
            Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", saveFolder);
        }
        try
        {
            return Run(args);
        }
        finally
        {
            if (saveFolder != null)
            {
                Directory.Delete(saveFolder, true);
            }
        }
    }

    private static int Run(string[] args)
    {
        Host.Start();
        string[] push = args[0].Split(':', 2);
        if (push[0].StartsWith("frontEnd_pvp"))
        {
            // The PVP screens open from the PVP hub, which has fetched the player's standing first.
            Host.FetchPvp();
        }
        UIScreen screen = Host.Push(push[0], push.Length > 1 ? Host.Info(push[1]) : null);
        if (screen == null)
        {
            Console.Error.WriteLine("No screen was pushed.");
            return 1;
        }
        for (int i = 1; i < args.Length; i++)
        {
            Host.Apply(screen, args[i]);
        }
        foreach (string line in Host.Describe())
        {
            Console.WriteLine(line);
        }
        return 0;
    }
}
