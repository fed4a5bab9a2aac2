/*
 * Builds one row of a Faction Feud team display and shows whether that team is under attack.
 * Populate must run first: it stores the member and team, creates one tile per team slot, totals
 * power and sets a flag. The next Update uses that flag to check for a claim. For opponent rows
 * that is a claim on this team; for alliance rows it is an opponent that has claimed this team's
 * id. When a claim exists, Attack plays the tween and labels it, then the row is tinted by
 * alliance member index. Release undoes the claim display, and a click opens the offensive screen
 * for teams that aren't defeated.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using System;
using MisaFen;

public class FactionFeudBrawlJaegerListScript : MonoBehaviour
{
    public GameObject JTileDefaultObj;
    public GameObject JTileEmptyObj;
    public GameObject JTileDeadObj;
    public Transform JlistTransform;

    public UITweenController attackTween;
    public UITweenController releaseTween;

    public LORNETIATextMeshProUGUI powerText;
    public LORNETIATextMeshProUGUI attackLabelText;

    public Image[] colorImages;
    public Color[] playerColors;

    public bool IsClaimDisplayed { get; private set; }
    public FactionFeudMember member { get; private set; }
    public int teamIndex { get; private set; }
    public bool isOpponent { get; private set; }

    /// <summary>
    /// Defeated teams ignore the click; otherwise the offensive screen is queued with this team's
    /// id as the feud target.
    /// </summary>
    public void OnClickSquad()
    {
        if (member.IsDefeated(teamIndex))
        {
            return;
        }

        UIScreen.ScreenInfo screenInfo = new UIScreen.ScreenInfo();
        screenInfo.Add("isFactionFeud", true);
        screenInfo.Add("feudOppTeamId", member.teamIds[teamIndex]);

        UIManager.Instance.QueuePush("frontEnd_pvp_offensive", screenInfo);
    }

    public void Populate(FactionFeudMember member, int teamIndex, bool isOpponent)
    {
        this.member = member;
        this.teamIndex = teamIndex;
        this.isOpponent = isOpponent;

        // Each slot becomes one tile, and a null slot gets an empty tile that adds nothing to
        // power.
        WrestlerItem[] team = member.wrestlerTeams[teamIndex];

        int teamPower = 0;

        for (int i = 0; i < team.Length; ++i)
        {
            GameObject JTileObj = null;
            if (team[i] == null)
            {
                JTileObj = JlistTransform.InstantiateAsChild(JTileEmptyObj);
            }

            else
            {
                if (team[i].isDefeatedFF())
                {
                    JTileObj = JlistTransform.InstantiateAsChild(JTileDeadObj);
                }
                else
                {
                    JTileObj = JlistTransform.InstantiateAsChild(JTileDefaultObj);
                    FactionFeudBrawlJaegerTileScript tileScript = JTileObj.GetComponent<FactionFeudBrawlJaegerTileScript>();
                    // Only living wrestlers get their tile script populated; dead and empty tiles
                    // are shown as instantiated.
                    tileScript.Populate(team[i]);
                }
                //Power gets added up no matter ally or dead
                teamPower += team[i].Talent;
            }

            JTileObj.SetActive(true);
        }

        powerText.text = teamPower.ToString();
        // The claim check and colouring wait for the next Update instead of running here.
        InitAttack = true;
    }

    /// <summary>
    /// Set by Populate and cleared by the first Update that sees it, so the claim check runs once
    /// per Populate.
    /// </summary>
    bool InitAttack = false;

    void Update()
    {
        if (InitAttack)
        {
            InitAttack = false;

            int memberIndex = 0;
            if (isOpponent)
            {
                // Opponent rows read the claim on this team and take the position of the claiming
                // alliance member in the alliance list.
                FactionFeudMember.ClaimData claim = member.GetClaim(teamIndex);
                if (claim != null)
                {
                    for (int i = 0; i < FactionFeudManager.Instance.curAllianceMatchup.members.Length; i++)
                    {
                        if (FactionFeudManager.Instance.curAllianceMatchup.members[i].ID == claim.memberId)
                        {
                            memberIndex = i;
                            break;
                        }
                    }

                    Attack();
                }
            }
            else
            {
                // Alliance rows ask the opponent matchup whether any member claimed this team's
                // id, and the colour index becomes this member's own position in the alliance
                // list.
                FactionFeudMember claimedOpponent = FactionFeudManager.Instance.curOpponentMatchup.GetClaimedMemberByTeamId(member.teamIds[teamIndex]);
                if (claimedOpponent != null)
                {
                    for (int i = 0; i < FactionFeudManager.Instance.curAllianceMatchup.members.Length; i++)
                    {
                        if (FactionFeudManager.Instance.curAllianceMatchup.members[i].ID == member.ID)
                        {
                            memberIndex = i;
                            break;
                        }
                    }

                    Attack();
                }
            }

            // With no claim the index stays 0, so the first colour is still applied. The modulo
            // wraps larger indices, e.g. index 5 with four colours picks colour 1.
            memberIndex = memberIndex % playerColors.Length;
            //Set Color for whichever member it is attacking
            foreach (Image imgLoop in colorImages)
            {
                imgLoop.color = playerColors[memberIndex];
            }
        }
    }

    public void Refresh(FactionFeudMember member)
    {
        this.member = member;
        WrestlerItem[] team = member.wrestlerTeams[teamIndex];
    }

    /// <summary>
    /// Replaces the &lt;alliance&gt; or &lt;opponent&gt; token in the localized label with the name
    /// of the member on the other side of the claim.
    /// </summary>
    public void Attack()
    {
        IsClaimDisplayed = true;
        attackTween.Play();

        if (isOpponent)
        {
            FactionFeudMember.ClaimData claim = member.GetClaim(teamIndex);
            FactionFeudMember allianceMember = FactionFeudManager.Instance.curAllianceMatchup.GetMemberByID(claim.memberId);
            attackLabelText.text = LORNETIALocalization.Get("!!FF_OPPONENT_ATTACK_LABEL").Replace("<alliance>", allianceMember.name);
        }
        else
        {
            FactionFeudMember opponent = FactionFeudManager.Instance.curOpponentMatchup.GetClaimedMemberByMemberId(member.ID);
            attackLabelText.text = LORNETIALocalization.Get("!!FF_ALLIANCE_ATTACK_LABEL").Replace("<opponent>", opponent.name);
        }
    }

    /// <summary>
    /// Clears the claim flag and starts the release tween with the callback; when playtween is
    /// false, ForceEnd is called straight after so the tween ends at once.
    /// </summary>
    public void Release(bool playtween = true, EventDelegate.Callback onFinished = null)
    {
        IsClaimDisplayed = false;

        releaseTween.PlayWithCallback(onFinished, true);
        if (playtween == false)
            releaseTween.ForceEnd();
    }
}
