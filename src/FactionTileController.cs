/*
 * Fills one alliance row from FactionTileData: name, level, power, member count, logo and
 * recruitment status. The logo comes from the cached sprite if there is one, and is otherwise
 * loaded on demand into the image. Populate stores the data and the raw power, so
 * UpdateMemberCount, UpdateFactionLevel and the power tooltip work only after it has run. Clicks
 * are forwarded to the data's onClick event.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using MisaFen;

public class FactionTileController : MonoBehaviour
{
	[Header("Faction Tile")]
	[SerializeField]
	private KFFTextMeshProUGUI factionName;

	[SerializeField]
	private KFFTextMeshProUGUI level;

	[SerializeField]
	private KFFTextMeshProUGUI power;

	[SerializeField]
	private KFFTextMeshProUGUI memberCount;

	[SerializeField]
	private KFFTextMeshProUGUI status;

	[SerializeField]
	private Image logo;

	[SerializeField]
	private Image powerLogo;

	[SerializeField]
	private GameObject LogoObject;

	[SerializeField]
	private GameObject statusObject;

	[SerializeField]
	private UIButtonScale ButtonScaller;

	[SerializeField]
	private UIToolTipController.Config toolTipConfig;

	[SerializeField]
	private GameObject tooltipTarget;

	/// <summary>
	/// The unformatted power, kept for the tooltip because the label shows a shortened number.
	/// </summary>
	int powerVal;

	FactionTileData factionData;


	public void Populate(FactionTileData data, bool showStatus = true)
	{
		factionData = data;

		factionName.text = data.allianceData.Name;
		level.text = KFFLocalization.Get("LV") + " " + data.allianceData.Level;

		UpdateFactionPower((int)data.allianceData.Power);

		UpdateMemberCount();

		logo.sprite = DataManagerCore<AllianceLogoDataManager, AllianceLogoData>.Instance.GetSprite(data.allianceData.Symbol);
		if (logo.sprite == null)
		{
			// Used only when the logo sprite is not already available.
			DataManagerCore<AllianceLogoDataManager, AllianceLogoData>.Instance.LoadLogoIconFromODL(data.allianceData.Symbol, logo);
		}

		statusObject.SetActive(showStatus);
		// An unrecognised status leaves the previous text, which can be another alliance's status
		// on a reused row.
		switch (data.allianceData.RecruitmentStatus)
		{
			case "open":
				status.text = KFFLocalization.Get("!!FACTION_RECRUITMENT_OPEN");
				break;
			case "closed":
				status.text = KFFLocalization.Get("!!FACTION_RECRUITMENT_CLOSED");
				break;
			case "request_only":
				status.text = KFFLocalization.Get("!!FACTION_RECRUITMENT_REQUEST_ONLY");
				break;
		}
		// Only rows with a click handler get the press-scale effect. It is set on every fill, as the
		// scroller reuses rows.
		if (ButtonScaller != null)
		{
			ButtonScaller.enabled = factionData.HasOnClick();
		}
	}

	public void UpdateMemberCount()
	{
		memberCount.text = string.Format(
			KFFLocalization.Get("!!ALLIANCE_NUM_MEMBERS"),
			factionData.allianceData.MemberCount,
			factionData.allianceData.MaxMemberCount
			);
	}

	public void UpdateFactionPower(int _power)
	{
		power.text = MisaFen.UnityUtils.FormatTruncateLargeNum(_power);
		powerVal = _power;
	}

	public void UpdateFactionLevel()
	{
		level.text = KFFLocalization.Get("LV") + " " + factionData.allianceData.Level;
	}

	public void OnClickTile()
	{
		if (factionData != null)
		{
			factionData.OnClick();
		}
	}

	public void OnTapTotalTalent()
	{
		string tooltipText = KFFLocalization.Get("!!ROSTER_TOTAL_TALENT");
		// N0 adds group separators in the current culture, for example 1234567 becomes "1,234,567"
		// under en-US.
		tooltipText = tooltipText.Replace("<val>", powerVal.ToString("N0"));
		Singleton<UIToolTipController>.Instance.Show(tooltipTarget, toolTipConfig, tooltipText, -1);
	}
}
