// The engine's part: what Unity would do for the game's screens, done by hand on the engine stand-in.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Threading;
using MisaFen;
using UnityEngine;
using UnityEngine.UI;

public static class Host
{
    /// <summary>Sets the game going: its session with the server, stepped until it is idle.</summary>
    public static void Start()
    {
        Singleton<SessionManager>.Instance.ToString();
        StepUntilIdle();
    }

    /// <summary>Steps frames until no screen is queued or moving and no server call is open.</summary>
    public static void StepUntilIdle()
    {
        DateTime limit = DateTime.UtcNow.AddSeconds(20);
        do
        {
            Engine.Step();
            if (Singleton<ICMultiplayer>.Instance.HasPendingOps)
            {
                Thread.Sleep(2);
            }
        }
        while (!IsIdle() && DateTime.UtcNow < limit);
        Engine.Step();
    }

    private static bool IsIdle()
    {
        UIManager ui = Singleton<UIManager>.Instance;
        return !ui.isScreenBusy && ui.QueueCount == 0 && !Singleton<ICMultiplayer>.Instance.HasPendingOps && !Singleton<ICMultiplayer>.Instance.IsBlocked();
    }

    /// <summary>
    /// What the PVP hub fetches before it opens its screens: the running tournament and the player's PVP
    /// standing (rating and match cooldown).
    /// </summary>
    public static void FetchPvp()
    {
        LiveEventAdvertisementTileScript.GetPvPTournamentEvent(delegate
        {
            Multiplayer.Multiplayer.ExecuteBlockingGetPVPData(Singleton<SessionManager>.Instance.theSession, null, null);
        });
        StepUntilIdle();
    }

    /// <summary>
    /// Screen info from "key=value,..." as a caller would build it: a number is an int, true or false a
    /// bool, a quest ID its quest, anything else the text.
    /// </summary>
    public static UIScreen.ScreenInfo Info(string values)
    {
        UIScreen.ScreenInfo info = new UIScreen.ScreenInfo();
        foreach (string pair in values.Split(','))
        {
            string[] kv = pair.Split('=', 2);
            int number;
            bool flag;
            QuestData quest = DataManagerCore<QuestDataManager, QuestData>.Instance.GetData(kv[1], true);
            info.Add(kv[0], int.TryParse(kv[1], out number) ? number : bool.TryParse(kv[1], out flag) ? flag : quest != null ? quest : (object)kv[1]);
        }
        return info;
    }

    /// <summary>Pushes a screen by name as the game does, and steps until it is shown.</summary>
    public static UIScreen Push(string screenName, UIScreen.ScreenInfo info = null)
    {
        Singleton<UIManager>.Instance.QueuePush(screenName, info);
        StepUntilIdle();
        return Array.Find(Singleton<UIManager>.Instance.frontEndScreenStack.ToArray(), s => s.screenShortName == screenName);
    }

    /// <summary>
    /// "Method" calls that public method of the screen as its button would ("Method:value" with the one
    /// value its button passes); "field=text" sets the text of the screen's InputField of that name.
    /// Then steps until idle.
    /// </summary>
    public static void Apply(UIScreen screen, string argument)
    {
        int eq = argument.IndexOf('=');
        if (eq > 0)
        {
            FieldInfo field = Field(screen.GetType(), argument.Substring(0, eq));
            ((InputField)field.GetValue(screen)).text = argument.Substring(eq + 1);
        }
        else if (argument.Contains(':'))
        {
            string name = argument.Substring(0, argument.IndexOf(':'));
            MethodInfo method = Array.Find(screen.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance), m => m.Name == name && m.GetParameters().Length == 1);
            Type parameter = method.GetParameters()[0].ParameterType;
            method.Invoke(screen, new[] { Convert.ChangeType(argument.Substring(name.Length + 1), parameter) });
        }
        else
        {
            screen.GetType().GetMethod(argument, BindingFlags.Public | BindingFlags.Instance, null, Type.EmptyTypes, null).Invoke(screen, null);
        }
        StepUntilIdle();
    }

    /// <summary>The instance field of that name on type or a base type, whatever its access.</summary>
    public static FieldInfo Field(Type type, string name)
    {
        for (Type t = type; t != null; t = t.BaseType)
        {
            FieldInfo field = t.GetField(name, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly);
            if (field != null)
            {
                return field;
            }
        }
        throw new ArgumentException("No field " + name + " on " + type.Name);
    }

    /// <summary>Every active text and image of the screens and popups, as "path: text" lines.</summary>
    public static List<string> Describe()
    {
        List<string> lines = new List<string>();
        List<GameObject> roots = new List<GameObject>();
        foreach (UIScreen screen in Singleton<UIManager>.Instance.frontEndScreenStack)
        {
            roots.Add(screen.gameObject);
        }
        if (Singleton<SimplePopupController>.HasInstance)
        {
            roots.Add(Singleton<SimplePopupController>.Instance.gameObject);
        }
        if (Singleton<UIToolTipController>.HasInstance)
        {
            roots.Add(Singleton<UIToolTipController>.Instance.gameObject);
        }
        foreach (GameObject root in roots)
        {
            foreach (Graphic graphic in root.GetComponentsInChildren<Graphic>())
            {
                string path = PathOf(graphic.transform, root.transform);
                if (graphic is Text text && text.text.Length > 0)
                {
                    lines.Add(path + ": " + text.text);
                }
                else if (graphic is Image image && image.sprite != null)
                {
                    lines.Add(path + ": [" + image.sprite.name + "]");
                }
            }
        }
        return lines;
    }

    private static string PathOf(Transform t, Transform root)
    {
        string path = t.name;
        while (t != root && t.parent != null)
        {
            t = t.parent;
            path = t.name + "/" + path;
        }
        return path;
    }
}
