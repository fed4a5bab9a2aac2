/*
 * Holds a wave's background ID, its pre- and post-wave narratives and its list of quest loadouts.
 */
using System.Collections.Generic;
using UnityEngine;

public class WaveData
{
	public string BackgroundID = string.Empty;
	public string PreWaveNarrative = string.Empty;
	public string PostWaveNarrative = string.Empty;

	private List<QuestLoadoutData> _loadouts;
	public List<QuestLoadoutData> Loadouts { get { return _loadouts; } }
	public int LoadoutCount { get { return _loadouts.Count; } }

    public WaveData()
	{
		// This is the only assignment, so Loadouts and LoadoutCount always have a list behind
		// them.
		_loadouts = new List<QuestLoadoutData>();
	}
}
