using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using MisaFen;
using UnityEngine;

/// <summary>
/// A fresh engine, a fresh server stand-in on a free loopback port and a save folder for each test, the
/// game started as the example host starts it.
/// </summary>
public abstract class GameTest : IDisposable
{
    protected readonly GameServer Server;
    protected readonly string SaveFolder;
    private readonly TextWriter mConsole = Console.Out;
    private readonly StringWriter mLog = new StringWriter();

    protected GameTest(string saveJson = "{ \"PlayerData\": { \"ID\": \"p_hero\" } }")
    {
        Engine.Reset();
        UnityEngine.Random.InitState(7);
        SaveFolder = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(SaveFolder);
        if (saveJson != null)
        {
            File.WriteAllText(Path.Combine(SaveFolder, PlayerInfoScript.SaveFileName), saveJson);
        }
        Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", SaveFolder);
        TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        Server = new GameServer(Path.Combine(AppContext.BaseDirectory, "seed.json"), port);
        Server.Start();
        Environment.SetEnvironmentVariable("GAME_SERVER_URL", Server.Url);
        Console.SetOut(mLog);
        Host.Start();
    }

    /// <summary>What the game has logged so far.</summary>
    protected string Log
    {
        get { return mLog.ToString(); }
    }

    /// <summary>The shown texts whose object is named name, in order.</summary>
    protected static List<string> Shown(string name)
    {
        string marker = "/" + name + ": ";
        return Host.Describe().Where(l => l.Contains(marker)).Select(l => l.Substring(l.IndexOf(marker) + marker.Length)).ToList();
    }

    /// <summary>The prefab names of the screens on the stack, the top one first.</summary>
    protected static List<string> Screens()
    {
        return Singleton<UIManager>.Instance.frontEndScreenStack.Select(s => s.screenShortName).ToList();
    }

    /// <summary>Another player's client calls route about the user, posting as TFServerOp does.</summary>
    protected void PostAs(string playerId, string route, string userId)
    {
        string body = TFUtils.ToJson(new Dictionary<string, object> { { "player_id", playerId }, { "user_id", userId } });
        using (HttpClient client = new HttpClient())
        {
            client.PostAsync(Server.Url + route, new StringContent(body)).Result.EnsureSuccessStatusCode();
        }
    }

    protected static T Field<T>(object owner, string name)
    {
        return (T)Host.Field(owner.GetType(), name).GetValue(owner);
    }

    public void Dispose()
    {
        Console.SetOut(mConsole);
        Engine.Reset();
        Server.Dispose();
        Directory.Delete(SaveFolder, true);
    }
}
