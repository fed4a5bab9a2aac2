using System.Collections.Generic;

namespace MisaFen
{
    /// <summary>
    /// One row of a blueprint, found by its ID.
    /// </summary>
    public class LoadableData
    {
        public string ID { get; set; }

        public virtual void Populate(Dictionary<string, object> dict)
        {
            ID = TFUtils.LoadString(dict, "ID", string.Empty);
        }
    }
}
