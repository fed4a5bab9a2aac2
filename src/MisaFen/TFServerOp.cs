using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace MisaFen
{
    /// <summary>
    /// One call to the game's server: a route, the session and the parameters. Execute posts them as JSON;
    /// ICMultiplayer takes the reply on the main thread, processes its messages and then runs MessageCallback.
    /// </summary>
    public class TFServerOp
    {
        private static readonly HttpClient s_Client = new HttpClient();

        public readonly string Route;
        public readonly Dictionary<string, object> Parameters;
        public readonly MessageCallback MessageCallback;

        public TFServerOp(string route, SessionManager.Session session, Dictionary<string, object> parameters, MessageCallback callback)
        {
            Route = route;
            Parameters = parameters;
            Parameters["player_id"] = session.PlayerID;
            MessageCallback = callback;
        }

        internal Task<string> Reply { get; private set; }

        public void Execute()
        {
            string body = TFUtils.ToJson(Parameters);
            Reply = PostAsync(SessionManager.ServerUrl.TrimEnd('/') + "/" + Route, body);
            Singleton<ICMultiplayer>.Instance.AddPendingOp(this);
        }

        private static async Task<string> PostAsync(string url, string body)
        {
            using (HttpResponseMessage response = await s_Client.PostAsync(url, new StringContent(body, Encoding.UTF8, "application/json")))
            {
                response.EnsureSuccessStatusCode();
                return await response.Content.ReadAsStringAsync();
            }
        }
    }
}
