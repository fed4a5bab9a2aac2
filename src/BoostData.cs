using System;
using System.Collections.Generic;
using Jaeger;
using MisaFen;

/// <summary>
/// A boost for the wrestlers it targets (by form, superstar group or era ID) in some kinds of match,
/// while it runs. An individual boost marks the wrestler's blade.
/// </summary>
public class BoostData : LoadableData
{
    public string Description { get; private set; }
    public List<string> Targets { get; private set; }
    public List<MatchMode> Modes { get; private set; }
    public bool Individual { get; private set; }
    public DateTime StartTime { get; private set; }
    public DateTime EndTime { get; private set; }

    public override void Populate(Dictionary<string, object> dict)
    {
        base.Populate(dict);
        Description = TFUtils.LoadString(dict, "Description", string.Empty);
        Targets = WPSaveData.StringList(dict, "Targets");
        Modes = new List<MatchMode>();
        foreach (string mode in WPSaveData.StringList(dict, "Modes"))
        {
            Modes.Add((MatchMode)Enum.Parse(typeof(MatchMode), mode));
        }
        Individual = TFUtils.LoadBool(dict, "Individual", false);
        StartTime = DateTime.Parse(TFUtils.LoadString(dict, "Start", "2000-01-01")).ToUniversalTime();
        EndTime = DateTime.Parse(TFUtils.LoadString(dict, "End", "2100-01-01")).ToUniversalTime();
    }

    public bool IsActive(WrestlerData form, MatchMode mode)
    {
        DateTime now = TFUtils.ServerTimeUtc;
        return StartTime <= now && now < EndTime && Modes.Contains(mode)
            && (Targets.Contains(form.ID) || (form.SSGroup != null && Targets.Contains(form.SSGroup.ID)) || form.EraIDs.Exists(Targets.Contains));
    }
}
