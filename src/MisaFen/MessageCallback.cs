using System.Collections.Generic;

namespace MisaFen
{
    /// <summary>
    /// Receives a server reply: whether the call succeeded, and the reply's data.
    /// </summary>
    public delegate void MessageCallback(bool success, Dictionary<string, object> dict);

    public enum ResponseFlag
    {
    }
}
