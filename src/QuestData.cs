using System;
using System.Collections.Generic;
using MisaFen;

public class QuestData : LoadableData
{
    public ContentKind Difficulty { get; private set; }

    public override void Populate(Dictionary<string, object> dict)
    {
        base.Populate(dict);
        Difficulty = (ContentKind)Enum.Parse(typeof(ContentKind), TFUtils.LoadString(dict, "Difficulty", ContentKind.Normal.ToString()));
    }
}
