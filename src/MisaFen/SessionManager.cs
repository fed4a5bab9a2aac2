using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace MisaFen
{
    /// <summary>
    /// The player's session with the game's server. Starting it sends the session token, which the server
    /// answers with the player's state (the player's faction among it).
    /// </summary>
    public class SessionManager : Singleton<SessionManager>
    {
        public class Session
        {
            public string PlayerID;
        }

        private static Dictionary<string, object> s_Settings;

        public Session theSession { get; private set; }

        public string PlayerID
        {
            get { return theSession.PlayerID; }
        }

        /// <summary>
        /// The server's address: GAME_SERVER_URL, else ServerUrl in StreamingAssets/Settings.json.
        /// </summary>
        public static string ServerUrl
        {
            get
            {
                string url = Environment.GetEnvironmentVariable("GAME_SERVER_URL");
                if (!string.IsNullOrEmpty(url))
                {
                    return url;
                }
                if (s_Settings == null)
                {
                    s_Settings = (Dictionary<string, object>)TFUtils.ParseJson(File.ReadAllText(Path.Combine(Application.streamingAssetsPath, "Settings.json")));
                }
                return TFUtils.LoadString(s_Settings, "ServerUrl", string.Empty);
            }
        }

        protected override void Awake()
        {
            base.Awake();
            theSession = new Session { PlayerID = Singleton<PlayerInfoScript>.Instance.SaveData.PlayerData.ID };
            TFServerOp op = new TFServerOp(Multiplayer.ICUrls.SEND_SESSION_TOKEN_URL, theSession, new Dictionary<string, object>(), null);
            Singleton<ICMultiplayer>.Instance.BlockTillMessage(ICMPMessageType.CHECK_SESSION_TOKEN, null, op);
            op.Execute();
        }
    }
}
