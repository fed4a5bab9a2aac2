/*
 * Scroller row data that wraps one AllianceData with an optional click event for the owning
 * screen.
 */
using UnityEngine;
using EnhancedUI.EnhancedScroller;
using TMPro;

public class FactionTileData : ScrollerDataBase
{
	public AllianceData allianceData;

	public FactionTileData(AllianceData data)
	{
		allianceData = data;
	}

	public event System.Action<FactionTileData> onClick;

	/// <summary>
	/// Fires only when there is a subscriber, so a tile without handlers ignores clicks.
	/// </summary>
	public void OnClick()
	{
		if (HasOnClick())
		{
			this.onClick(this);
		}
	}

	public bool HasOnClick()
	{
		return this.onClick != null;
	}
}
