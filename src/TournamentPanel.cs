/*
 * Runs a tournament screen in Unity UI. It picks which action button to show from GameManager's
 * tournament status, loads one bracket's leaderboard from PlayFab into four parallel lists, and
 * fills a reward table from fixed lookups by bracket and tier. Each time the panel is enabled it
 * refreshes buttons, rankings and rewards in that order. The rankings fetch is asynchronous: the
 * loading panel stays up, and Update draws the table once the callbacks set isLoaded. Drawing the
 * rows records the player's place in savedYourPos, which getBracketPlacement turns into a payout
 * tier used by both the reward highlight and the claim.
 */
using System;
using System.Collections.Generic;
using PlayFab;
using PlayFab.ClientModels;
using UnityEngine;
using UnityEngine.UI;



/// <summary>
/// Unity calls OnEnable each time this GameObject is activated and Update every frame while it is
/// active. The methods use the public fields without null checks, so every field referenced below
/// must be assigned before the panel is first enabled.
/// </summary>
public class TournamentPanel : MonoBehaviour
{
    /// <summary>
    /// The tab handlers move this onto the rank or rewards button's local position to mark which
    /// tab is open.
    /// </summary>
    public GameObject selectedBg;
    //selected background
    public GameObject rankButton;
    //button
    public Text rankButtonText;
    //text
    public GameObject rewardsButton;
    //button
    public Text rewardsButtonText;
    //text

    public Button claimButton;
    //button (this makes it the "claim button", and changes it when its nothing)
    public Image claimButtonImage;
    //Image
    public Image claimButtonIcon;
    //Icon
    public Text claimButtonText;
    //text
    public GameObject claimButtonNotif;
    //notification for after tournament

    public GameObject iapBoostButton;
    //button
    public GameObject joinButton;
    //button
    public GameObject notHighEnoughWaveButton;
    //button

    public GameObject rankPanel;
    //panel
    public GameObject rankLeaderboardsPanel;
    //leaderboard panel
    public GameObject rankLoadingPanel;
    //leaderboard loading panel
    public GameObject rewardsPanel;
    //panel

    public GameObject joinConfirmPanel;
    //panel
    public GameObject claimPanel;
    //panel

    public TournRewardsPanel tournRewardsPanel;
    //ref script

    public Text tournTypeText;
    //text
    public Text tournTimeRemText;
    //text

    public List<LeaderboardsCell> listCells;
    //list

    bool isLoaded = false;
    //currently loaded status
    bool inTop25 = false;
    //currently in top 25 status
    public GameObject highlightCellTop25;
    //cell
    public GameObject highlightCellNearYou;
    //cell
    public Text rewBracketTitleText;
    //text
    public Text rewBracketNextText;
    //text
    public GameObject rewardsSelectedBg;
    //gameobject

    public Text rewPlaceText1;
    //text
    public Text rewPlaceText2;
    //text
    public Text rewPlaceText3;
    //text
    public Text rewPlaceText4;
    //text
    public Text rewPlaceText5;
    //text
    public Text rewPlaceText6;
    //text
    public Text rewPlaceText7;
    //text
    public Text rewPlaceText8;
    //text
    public Text rewPlaceText9;
    //text
    public Text rewCommonAmt1;
    //text
    public Text rewCommonAmt2;
    //text
    public Text rewCommonAmt3;
    //text
    public Text rewCommonAmt4;
    //text
    public Text rewCommonAmt5;
    //text
    public Text rewCommonAmt6;
    //text
    public Text rewCommonAmt7;
    //text
    public Text rewCommonAmt8;
    //text
    public Text rewCommonAmt9;
    //text
    public Text rewUncommonAmt1;
    //text
    public Text rewUncommonAmt2;
    //text
    public Text rewUncommonAmt3;
    //text
    public Text rewUncommonAmt4;
    //text
    public Text rewUncommonAmt5;
    //text
    public Text rewUncommonAmt6;
    //text
    public Text rewUncommonAmt7;
    //text
    public Text rewUncommonAmt8;
    //text
    public Text rewUncommonAmt9;
    //text
    public Text rewRareAmt1;
    //text
    public Text rewRareAmt2;
    //text
    public Text rewRareAmt3;
    //text
    public Text rewRareAmt4;
    //text
    public Text rewRareAmt5;
    //text
    public Text rewRareAmt6;
    //text
    public Text rewRareAmt7;
    //text
    public Text rewRareAmt8;
    //text
    public Text rewRareAmt9;
    //text
    public Text rewUltraAmt1;
    //text
    public Text rewUltraAmt2;
    //text
    public Text rewUltraAmt3;
    //text
    public Text rewUltraAmt4;
    //text
    public Text rewUltraAmt5;
    //text
    public Text rewUltraAmt6;
    //text
    public Text rewUltraAmt7;
    //text
    public Text rewUltraAmt8;
    //text
    public Text rewUltraAmt9;
    //text
    public Text rewLegendaryAmt1;
    //text
    public Text rewLegendaryAmt2;
    //text
    public Text rewLegendaryAmt3;
    //text
    public Text rewLegendaryAmt4;
    //text
    public Text rewLegendaryAmt5;
    //text
    public Text rewLegendaryAmt6;
    //text
    public Text rewLegendaryAmt7;
    //text
    public Text rewLegendaryAmt8;
    //text
    public Text rewLegendaryAmt9;
    //text

    //lists to track leaderboard values;
    List<int> listPos = new List<int>();
    /// <summary>
    /// listPos, listName, listId and listVal are parallel: index i in all four is one leaderboard
    /// row. Every callback appends to all four together and updateLeaderboards clears all four
    /// together, so their lengths stay equal and the cached redraw can index them side by side.
    /// </summary>
    List<string> listName = new List<string>();
    List<string> listId = new List<string>();
    List<int> listVal = new List<int>();
    //ends here

    public int savedYourPos;
    //keep value
    public int savedYourBracket;
    //keep value

    float lastUpdateTimer;
    float lastUploadTimer;
    //end


    void OnEnable()
    {
        // Buttons come first, then rankings. updateRankPanel may call updateLeaderboards, which
        // sets savedYourBracket before its request goes out, so updateRewardsPanel on the next
        // line already sees the bracket chosen for this opening.
        updateButtons();
        updateRankPanel();
        // While a fetch is running savedYourPos is 0, so this call fills the reward table but
        // shows no highlighted row. clickedRewardsButton fills it again once loading has finished.
        updateRewardsPanel();
    }


    #region OnStart
    /// <summary>
    /// Hides all four action buttons, then shows exactly one of them according to tournStatus and
    /// the current wave. Status 1 offers joining only past wave 10: at wave 10 the not-high-enough
    /// button shows, and at wave 11 the join button does. Status 2 shows the boost offer until
    /// iapTournBoost is set, then a faded claim button. Status 3 shows a live claim button, and any
    /// other status falls back to the faded one.
    /// </summary>
    public void updateButtons()
    {
        // Every button is reset first, so each branch below only turns on its own button and
        // nothing from an earlier status stays visible.
        joinButton.SetActive(false);
        claimButton.gameObject.SetActive(false);
        iapBoostButton.SetActive(false);
        notHighEnoughWaveButton.SetActive(false);

        // This is tested before the plain status-1 branch, so a low wave takes priority over
        // joining. The wave test only matters when the status is 1.
        if (GameManager.Instance.onWaveNum <= 10 &&
            GameManager.Instance.tournStatus == 1)
        {
            notHighEnoughWaveButton.SetActive(true);
        }
        else if (GameManager.Instance.tournStatus == 1)
        {
            // Reached only with status 1 and a wave above 10.
            joinButton.SetActive(true);
        }
        else if (GameManager.Instance.tournStatus == 2)
        {
            // With status 2, the boost offer stays up until iapTournBoost is true.
            // clickedJoinConfirmButton and clickedClaimButton both set the flag back to false.
            if (!GameManager.Instance.iapTournBoost)
            {
                iapBoostButton.SetActive(true);
            }
            else
            {
                claimButton.gameObject.SetActive(true);
                // Setting enabled to false turns off the Button component itself, so the button
                // stays visible but its onClick does not fire. The faded colors below mark that
                // state.
                claimButton.enabled = false;

                // Every branch that shows the claim button sets all three colors, so the faded
                // look never lingers into the live status-3 state or the reverse.
                claimButtonImage.color = UIManager.colorWhiteFaded;
                claimButtonIcon.color = UIManager.colorWhiteFaded;
                claimButtonText.color = UIManager.colorGreyFaded;

                claimButtonNotif.SetActive(false);
            }
        }
        else if (GameManager.Instance.tournStatus == 3)
        {
            // Status 3 is the only case that leaves the claim button clickable. clickedClaimButton
            // still returns early until the fetch has finished, because it pays from the place
            // found in the drawn rows.
            claimButton.gameObject.SetActive(true);
            claimButton.enabled = true;

            claimButtonImage.color = UIManager.colorWhite;
            claimButtonIcon.color = UIManager.colorWhite;
            claimButtonText.color = UIManager.colorYellow;

            // The notification object is switched on only here. The two faded claim branches
            // switch it off.
            claimButtonNotif.SetActive(true);
        }
        else
        {
            // Any tournStatus other than 1, 2 or 3, including 0, shows the same faded, unclickable
            // claim button as the boosted status-2 case.
            claimButton.gameObject.SetActive(true);
            claimButton.enabled = false;

            claimButtonImage.color = UIManager.colorWhiteFaded;
            claimButtonIcon.color = UIManager.colorWhiteFaded;
            claimButtonText.color = UIManager.colorGreyFaded;

            claimButtonNotif.SetActive(false);
        }
    }

    /// <summary>
    /// Writes the tournament type and the time left. It then does one of three things: starts a new
    /// leaderboard fetch, keeps the loading panel up while a fetch is running, or redraws the table
    /// from the cached lists. The choice depends on UIManager's updateTournLeaderboardTimer and on
    /// isLoaded. OnEnable, the rankings tab and Update all call this method.
    /// </summary>
    public void updateRankPanel()
    {
        // A tournOnType other than 1, 2 or 3 leaves the type label as it was.
        if (GameManager.Instance.tournOnType == 1)
        {
            tournTypeText.text = "Highest Wave";
        }
        else if (GameManager.Instance.tournOnType == 2)
        {
            tournTypeText.text = "Total Waves";
        }
        else if (GameManager.Instance.tournOnType == 3)
        {
            tournTypeText.text = "Enemies Killed";
        }

        // Seconds until the next midnight after currTime: for 21:15:30 that is 2h 44m 30s, shown
        // as 2h 44m Remaining. The int cast drops fractions of a second. Only Hours and Minutes
        // are formatted, so the full one-day span at exactly midnight reads 0h 0m.
        TimeSpan t = TimeSpan.FromSeconds((int)(GameManager.Instance.currTime.AddDays(1).Date -
            GameManager.Instance.currTime).TotalSeconds);
        // D1 pads to at least one digit, so five minutes prints as 5m, not 05m.
        tournTimeRemText.text = string.Format("{0:D1}h {1:D1}m", t.Hours, t.Minutes) + " Remaining";

        if (UIManager.Instance.updateTournLeaderboardTimer >= 30) //make sure last query wasnt less than 30 seconds ago
        {
            updateLeaderboards();
        }
        else if (!isLoaded)
        {
            // The fetch is still running, so the loading panel stays up until Update draws it.
            rankLoadingPanel.SetActive(true);
        }
        else //was less than 30 secs ago, so just copy to be quick
        {
            // Redraws each cached row into the cell with the same index. listCells must hold at
            // least listPos.Count cells: up to 25 top rows plus 9 from the second request, 34 in
            // all. updateTableCell also sets savedYourPos and places the highlight when the
            // player's row is among them.
            for (int l = 0; l < listPos.Count; l++)
            {
                updateTableCell(listCells[l], listPos[l], listName[l], listId[l], listVal[l]);
            }
            // Cells past listPos.Count are blanked, so no row of an earlier fetch stays.
            for (int l = listPos.Count; l < listCells.Count; l++)
            {
                listCells[l].placeText.text = "";
                listCells[l].nameText.text = "";
                listCells[l].scoreText.text = "";
            }

            // Showing the table and hiding the loading panel here is what stops Update from
            // calling this method every frame.
            rankLeaderboardsPanel.SetActive(true);
            rankLoadingPanel.SetActive(false);
        }
    }

    #region OnStart-Leaderboards
    /// <summary>
    /// Starts a fresh two-step PlayFab fetch for the player's bracket. It clears the cached rows
    /// and highlights, chooses the bracket, and asks for the first 29 entries. From that callback
    /// it asks for either the 9 entries around the player or places 26 to 34. The method returns
    /// before any reply arrives. The rows land in the four lists from the callbacks, and Update
    /// draws them once isLoaded turns true.
    /// </summary>
    void updateLeaderboards()
    {
        // The loading panel stays visible until Update sees isLoaded and redraws. On a failed
        // first request it stays visible until the panel is opened again.
        rankLeaderboardsPanel.SetActive(false);
        rankLoadingPanel.SetActive(true);

        // The timer is reset before the request is sent, so callers within the next 30 seconds
        // reuse the lists. A failed first request sets it back to 30, so the next opening asks
        // again.
        UIManager.Instance.updateTournLeaderboardTimer = 0f;
        // Cleared here so that Update waits for this fetch and the handlers that check isLoaded
        // ignore clicks until the new replies are in.
        isLoaded = false;
        // Only the first reply sets this again, and it decides which second request is sent.
        inTop25 = false;
        // The player's place is unknown until their row is drawn from this fetch.
        savedYourPos = 0;

        // The callbacks only append, so without this clear the new rows would follow the old ones
        // and the cell indices would no longer match.
        listPos.Clear();
        listName.Clear();
        listId.Clear();
        listVal.Clear();

        // Both highlights are hidden here and shown again only by updateTableCell when the
        // player's row is drawn. A player absent from the fetched rows therefore gets no
        // highlight.
        highlightCellTop25.SetActive(false);
        highlightCellNearYou.SetActive(false);

        //Getting the use bracket
        DateTime _lastDT = Convert.ToDateTime(GameManager.Instance.tournLastDate);
        // tournLastDate is written by clickedJoinConfirmButton. Only the Date parts of the two
        // values are compared below. Convert.ToDateTime parses with the current culture and throws
        // FormatException on text it cannot read.
        DateTime _onDT = Convert.ToDateTime(GameManager.Instance.tournOnDate);

        // Every path below overwrites this value.
        int useBracket = 0;
        // The stored bracket is kept while a tournament is active, or while a reward is unclaimed
        // and the join date matches tournOnDate. Otherwise the bracket is worked out from the
        // highest wave reached.
        if (GameManager.Instance.tournActive ||
            (!GameManager.Instance.tournClaimedReward &&
            _lastDT.Date == _onDT.Date))
        {
            useBracket = GameManager.Instance.tournBracket;
        }
        else
        {
            // Higher waves give lower bracket numbers, and bracket 1 is the one updateRewardsPanel
            // calls the highest. For example, wave 800 fails the 750 test and lands in bracket 7;
            // wave 60 is bracket 12 and wave 61 is bracket 11. The Next Bracket texts in
            // updateRewardsPanel quote these same thresholds, so changing one means changing the
            // other.
            if (GameManager.Instance.statHighestWave <= 60) { useBracket = 12; }
            else if (GameManager.Instance.statHighestWave <= 150) { useBracket = 11; }
            else if (GameManager.Instance.statHighestWave <= 250) { useBracket = 10; }
            else if (GameManager.Instance.statHighestWave <= 500) { useBracket = 9; }
            else if (GameManager.Instance.statHighestWave <= 750) { useBracket = 8; }
            else if (GameManager.Instance.statHighestWave <= 1000) { useBracket = 7; }
            else if (GameManager.Instance.statHighestWave <= 1500) { useBracket = 6; }
            else if (GameManager.Instance.statHighestWave <= 2500) { useBracket = 5; }
            else if (GameManager.Instance.statHighestWave <= 4000) { useBracket = 4; }
            else if (GameManager.Instance.statHighestWave <= 7500) { useBracket = 3; }
            else if (GameManager.Instance.statHighestWave <= 10000) { useBracket = 2; }
            else { useBracket = 1; }
        }

        // Saved before any request is sent, so updateRewardsPanel, clickedJoinConfirmButton and
        // clickedClaimButton see this bracket even while the fetch is still running.
        savedYourBracket = useBracket;
        // The statistic name comes from the bracket number: bracket 7 reads Tourn B7.
        // clickedJoinConfirmButton builds the same name to write the score.
        string bString = "Tourn B" + useBracket.ToString();

        //top 29
        var requestTop = new GetLeaderboardRequest
        {
            StatisticName = bString,
            StartPosition = 0,
            MaxResultsCount = 29
        };
        // Only positions 0 to 24 are kept as rows, but the player check runs over all 29 entries.
        // A player at places 26 to 29 therefore counts as found, skips the around-player request,
        // and is drawn by the request for places 26 to 34.
        PlayFabClientAPI.GetLeaderboard(requestTop,
            result =>
            {
                // The reply can hold fewer than 29 entries when fewer players have the statistic,
                // and then fewer rows are kept.
                foreach (PlayerLeaderboardEntry player in result.Leaderboard)
                {
                    // PlayFab positions are 0-based, so position 24 is kept and shown as place 25.
                    if (player.Position < 25)
                    {
                        listPos.Add(player.Position + 1);

                        // A player with no display name is listed under their PlayFab id instead.
                        if (player.DisplayName != null)
                        {
                            listName.Add(player.DisplayName);
                        }
                        else
                        {
                            listName.Add(player.PlayFabId);
                        }

                        // The id is kept apart from the shown name so updateTableCell can still
                        // find the player's row when the name column holds a display name.
                        listId.Add(player.PlayFabId);
                        // StatValue is stored raw. Any scaling for display happens in
                        // updateTableCell.
                        listVal.Add(player.StatValue);
                    }

                    //this doesn't need to be in the position check, cause you'll always be here
                    if (player.PlayFabId == LoginManager.Instance.playFabID)
                    {
                        // Despite its name, this flag turns true for any of the 29 entries, not
                        // only the first 25.
                        inTop25 = true;
                    }
                }

                // The around-player request is sent only when the player is not among the first 29
                // and the join date matches tournOnDate. In every other case, including a date
                // mismatch, the second request is for places 26 to 34.
                if (!inTop25 && _lastDT.Date == _onDT.Date)//wasn't found in the top 25, so we need to get player and frriends
                {
                    // Up to 9 entries around the player are asked for. They are appended after the
                    // top rows, so the table shows the top 25 followed by the rows near the
                    // player.
                    var requestPlayer = new GetLeaderboardAroundPlayerRequest
                    {
                        PlayFabId = LoginManager.Instance.playFabID,
                        StatisticName = bString,
                        MaxResultsCount = 9
                    };
                    PlayFabClientAPI.GetLeaderboardAroundPlayer(requestPlayer,
                        result2 =>
                        {
                            // Unlike the first loop, every entry here is kept, with no position
                            // filter.
                            foreach (PlayerLeaderboardEntry player2 in result2.Leaderboard)
                            {
                                // Appended rows keep their real place: PlayFab position 119 shows
                                // as 120. updateTableCell later uses a place above 25 to choose
                                // the near-you highlight.
                                listPos.Add(player2.Position + 1);

                                if (player2.DisplayName != null)
                                {
                                    listName.Add(player2.DisplayName);
                                }
                                else
                                {
                                    listName.Add(player2.PlayFabId);
                                }

                                listId.Add(player2.PlayFabId);
                                listVal.Add(player2.StatValue);
                            }

                            // isLoaded turns true when this second request answers, even with an
                            // error. If the first request fails, the loading panel stays up, and
                            // the rewards, join, boost and claim clicks keep returning early.
                            isLoaded = true;
                        },
                        error2 =>
                        {
                            //couldnt get, but its fine, we just won't get friends above and below, just continue on
                            isLoaded = true;
                        }
                    );
                }
                else //we got it in the top 25, that means we don't have to do another API query, move on to the last 9
                {
                    // StartPosition 25 with 9 results covers 0-based positions 25 to 33, which are
                    // places 26 to 34, directly after the kept top 25.
                    var requestLast9 = new GetLeaderboardRequest
                    {
                        StatisticName = bString,
                        StartPosition = 25,
                        MaxResultsCount = 9
                    };
                    PlayFabClientAPI.GetLeaderboard(requestLast9,
                        result2 =>
                        {
                            // Every entry is kept here as well, and this reply only appends rows,
                            // leaving the drawing to Update.
                            foreach (PlayerLeaderboardEntry player2 in result2.Leaderboard)
                            {
                                listPos.Add(player2.Position + 1);

                                if (player2.DisplayName != null)
                                {
                                    listName.Add(player2.DisplayName);
                                }
                                else
                                {
                                    listName.Add(player2.PlayFabId);
                                }

                                listId.Add(player2.PlayFabId);
                                listVal.Add(player2.StatValue);
                            }

                            // Same rule as the around-player branch.
                            isLoaded = true;
                        },
                        error2 =>
                        {
                            //couldnt get, but its fine, we just won't get the last 9, just continue on
                            isLoaded = true;
                        }
                    );
                }
            },
            error =>
            {
                //couldnt get, but its fine, we just won't get the leaderboards, they'll already see the loading screen
                UIManager.Instance.updateTournLeaderboardTimer = 30f;
            }
        );
    }

    /// <summary>
    /// Fills one table cell from a cached row. When the row's id matches the logged-in player, it
    /// records the place in savedYourPos and moves a highlight onto the cell. Places up to 25 use
    /// the top-25 highlight and later places use the near-you highlight. Both highlights are hidden
    /// at the start of each fetch, so only this call shows them.
    /// </summary>
    void updateTableCell(LeaderboardsCell _cell, int _place, string _name, string _id, int _score)
    {
        // n0 adds group separators in the current culture, so place 1234 shows as 1,234 in an
        // English culture.
        _cell.placeText.text = _place.ToString("n0");
        _cell.nameText.text = _name;

        // For tournOnType 1 the stored value is shown divided by 100000 with integer division, so
        // 12,345,678 shows as 123. Other types show the value unchanged.
        if (GameManager.Instance.tournOnType == 1)
        {
            _cell.scoreText.text = (_score / 100000).ToString("n0");
        }
        else
        {
            _cell.scoreText.text = _score.ToString("n0");
        }



        // The match is on the PlayFab id, not the shown name, so someone with the same display
        // name does not move the highlight.
        if (_id == LoginManager.Instance.playFabID)
        {
            // savedYourPos links the drawn table to the rewards tab and to claiming, and
            // getBracketPlacement reads it directly.
            savedYourPos = _place;

            // Places up to 25 come from the first request, and later places come from one of the
            // second requests.
            if (_place <= 25)
            {
                highlightCellTop25.SetActive(true);
                // The highlight copies the cell's localPosition, so it only sits on the cell when
                // both share the same parent space. The same holds for the near-you highlight
                // below.
                highlightCellTop25.transform.localPosition = _cell.transform.localPosition;
            }
            else
            {
                highlightCellNearYou.SetActive(true);
                highlightCellNearYou.transform.localPosition = _cell.transform.localPosition;
            }
        }
    }

    #endregion OnStart-Leaderboards

    /// <summary>
    /// Fills the nine-row reward table for savedYourBracket. Each row gets a place label from
    /// getPlacementsTexts and five reward counts from the reward getters. If the player's place is
    /// known, the highlight bar then moves to the row of their payout tier. With savedYourPos at 0
    /// the table is still filled, but the bar stays hidden.
    /// </summary>
    public void updateRewardsPanel()
    {
        // Hidden first so that an unknown place leaves no bar from an earlier call.
        rewardsSelectedBg.SetActive(false);

        // savedYourBracket is 0 until a fetch has chosen a bracket. No text below matches 0, and
        // the reward getters give bracket 0 the bracket-12 values.
        rewBracketTitleText.text = "Bracket " + savedYourBracket.ToString();

        // Each text quotes the wave threshold of the next better bracket, matching the thresholds
        // in updateLeaderboards. A bracket outside 1 to 12 leaves the previous text in place.
        if (savedYourBracket == 1) { rewBracketNextText.text = "You are in the highest bracket."; }
        else if (savedYourBracket == 2) { rewBracketNextText.text = "Next Bracket Entry Requirement: <color=blue>Highest Wave 10000+</color>"; }
        else if (savedYourBracket == 3) { rewBracketNextText.text = "Next Bracket Entry Requirement: <color=blue>Highest Wave 7500+</color>"; }
        else if (savedYourBracket == 4) { rewBracketNextText.text = "Next Bracket Entry Requirement: <color=blue>Highest Wave 4000+</color>"; }
        else if (savedYourBracket == 5) { rewBracketNextText.text = "Next Bracket Entry Requirement: <color=blue>Highest Wave 2500+</color>"; }
        else if (savedYourBracket == 6) { rewBracketNextText.text = "Next Bracket Entry Requirement: <color=blue>Highest Wave 1500+</color>"; }
        else if (savedYourBracket == 7) { rewBracketNextText.text = "Next Bracket Entry Requirement: <color=blue>Highest Wave 1000+</color>"; }
        else if (savedYourBracket == 8) { rewBracketNextText.text = "Next Bracket Entry Requirement: <color=blue>Highest Wave 750+</color>"; }
        else if (savedYourBracket == 9) { rewBracketNextText.text = "Next Bracket Entry Requirement: <color=blue>Highest Wave 500+</color>"; }
        else if (savedYourBracket == 10) { rewBracketNextText.text = "Next Bracket Entry Requirement: <color=blue>Highest Wave 250+</color>"; }
        else if (savedYourBracket == 11) { rewBracketNextText.text = "Next Bracket Entry Requirement: <color=blue>Highest Wave 150+</color>"; }
        else if (savedYourBracket == 12) { rewBracketNextText.text = "Next Bracket Entry Requirement: <color=blue>Highest Wave 60+</color>"; }

        // Row n shows the range of places that pays tier n. Rows and tiers are both numbered 1 to
        // 9 from the top.
        rewPlaceText1.text = getPlacementsTexts(savedYourBracket, 1);
        rewPlaceText2.text = getPlacementsTexts(savedYourBracket, 2);
        rewPlaceText3.text = getPlacementsTexts(savedYourBracket, 3);
        rewPlaceText4.text = getPlacementsTexts(savedYourBracket, 4);
        rewPlaceText5.text = getPlacementsTexts(savedYourBracket, 5);
        rewPlaceText6.text = getPlacementsTexts(savedYourBracket, 6);
        rewPlaceText7.text = getPlacementsTexts(savedYourBracket, 7);
        rewPlaceText8.text = getPlacementsTexts(savedYourBracket, 8);
        rewPlaceText9.text = getPlacementsTexts(savedYourBracket, 9);

        // Format 0 prints the whole number without separators. Each getter is a pure lookup on
        // bracket and tier, so the same call in clickedClaimButton gives the count the player sees
        // in this row.
        rewCommonAmt1.text = getCommonReward(savedYourBracket, 1).ToString("0");
        rewCommonAmt2.text = getCommonReward(savedYourBracket, 2).ToString("0");
        rewCommonAmt3.text = getCommonReward(savedYourBracket, 3).ToString("0");
        rewCommonAmt4.text = getCommonReward(savedYourBracket, 4).ToString("0");
        rewCommonAmt5.text = getCommonReward(savedYourBracket, 5).ToString("0");
        rewCommonAmt6.text = getCommonReward(savedYourBracket, 6).ToString("0");
        rewCommonAmt7.text = getCommonReward(savedYourBracket, 7).ToString("0");
        rewCommonAmt8.text = getCommonReward(savedYourBracket, 8).ToString("0");
        rewCommonAmt9.text = getCommonReward(savedYourBracket, 9).ToString("0");

        rewUncommonAmt1.text = getUncommonReward(savedYourBracket, 1).ToString("0");
        rewUncommonAmt2.text = getUncommonReward(savedYourBracket, 2).ToString("0");
        rewUncommonAmt3.text = getUncommonReward(savedYourBracket, 3).ToString("0");
        rewUncommonAmt4.text = getUncommonReward(savedYourBracket, 4).ToString("0");
        rewUncommonAmt5.text = getUncommonReward(savedYourBracket, 5).ToString("0");
        rewUncommonAmt6.text = getUncommonReward(savedYourBracket, 6).ToString("0");
        rewUncommonAmt7.text = getUncommonReward(savedYourBracket, 7).ToString("0");
        rewUncommonAmt8.text = getUncommonReward(savedYourBracket, 8).ToString("0");
        rewUncommonAmt9.text = getUncommonReward(savedYourBracket, 9).ToString("0");

        rewRareAmt1.text = getRareReward(savedYourBracket, 1).ToString("0");
        rewRareAmt2.text = getRareReward(savedYourBracket, 2).ToString("0");
        rewRareAmt3.text = getRareReward(savedYourBracket, 3).ToString("0");
        rewRareAmt4.text = getRareReward(savedYourBracket, 4).ToString("0");
        rewRareAmt5.text = getRareReward(savedYourBracket, 5).ToString("0");
        rewRareAmt6.text = getRareReward(savedYourBracket, 6).ToString("0");
        rewRareAmt7.text = getRareReward(savedYourBracket, 7).ToString("0");
        rewRareAmt8.text = getRareReward(savedYourBracket, 8).ToString("0");
        rewRareAmt9.text = getRareReward(savedYourBracket, 9).ToString("0");

        rewUltraAmt1.text = getUltraReward(savedYourBracket, 1).ToString("0");
        rewUltraAmt2.text = getUltraReward(savedYourBracket, 2).ToString("0");
        rewUltraAmt3.text = getUltraReward(savedYourBracket, 3).ToString("0");
        rewUltraAmt4.text = getUltraReward(savedYourBracket, 4).ToString("0");
        rewUltraAmt5.text = getUltraReward(savedYourBracket, 5).ToString("0");
        rewUltraAmt6.text = getUltraReward(savedYourBracket, 6).ToString("0");
        rewUltraAmt7.text = getUltraReward(savedYourBracket, 7).ToString("0");
        rewUltraAmt8.text = getUltraReward(savedYourBracket, 8).ToString("0");
        rewUltraAmt9.text = getUltraReward(savedYourBracket, 9).ToString("0");

        rewLegendaryAmt1.text = getLegendaryReward(savedYourBracket, 1).ToString("0");
        rewLegendaryAmt2.text = getLegendaryReward(savedYourBracket, 2).ToString("0");
        rewLegendaryAmt3.text = getLegendaryReward(savedYourBracket, 3).ToString("0");
        rewLegendaryAmt4.text = getLegendaryReward(savedYourBracket, 4).ToString("0");
        rewLegendaryAmt5.text = getLegendaryReward(savedYourBracket, 5).ToString("0");
        rewLegendaryAmt6.text = getLegendaryReward(savedYourBracket, 6).ToString("0");
        rewLegendaryAmt7.text = getLegendaryReward(savedYourBracket, 7).ToString("0");
        rewLegendaryAmt8.text = getLegendaryReward(savedYourBracket, 8).ToString("0");
        rewLegendaryAmt9.text = getLegendaryReward(savedYourBracket, 9).ToString("0");

        // A place of 0 means the player's row was not drawn from the last fetch, so no row is
        // marked, even though getBracketPlacement would map that place to tier 9.
        if (savedYourPos == 0)//nothing to do
        {
            return;
        }

        // Row centers of the table, 50 units apart from 140 down to -260. They must match where
        // the nine rows sit in the scene.
        float tierRowY1 = 140;
        float tierRowY2 = 90;
        float tierRowY3 = 40;
        float tierRowY4 = -10;
        float tierRowY5 = -60;
        float tierRowY6 = -110;
        float tierRowY7 = -160;
        float tierRowY8 = -210;
        float tierRowY9 = -260;

        // getBracketPlacement returns 1 to 9 on every path, so one of the branches below always
        // sets highlightY. For example, tier 6 puts the bar at -110.
        int payoutTier = getBracketPlacement(savedYourBracket);
        float highlightY = 0;
        if (payoutTier == 1) { highlightY = tierRowY1; }
        else if (payoutTier == 2) { highlightY = tierRowY2; }
        else if (payoutTier == 3) { highlightY = tierRowY3; }
        else if (payoutTier == 4) { highlightY = tierRowY4; }
        else if (payoutTier == 5) { highlightY = tierRowY5; }
        else if (payoutTier == 6) { highlightY = tierRowY6; }
        else if (payoutTier == 7) { highlightY = tierRowY7; }
        else if (payoutTier == 8) { highlightY = tierRowY8; }
        else if (payoutTier == 9) { highlightY = tierRowY9; }

        rewardsSelectedBg.SetActive(true);
        // Only Y changes, and X keeps the bar in its column. The Vector2 converts to a Vector3
        // with z set to 0.
        rewardsSelectedBg.transform.localPosition = new Vector2(rewardsSelectedBg.transform.localPosition.x, highlightY);
    }

    /// <summary>
    /// Returns the label of payout tier placeNum for a bracket, as a single place or a range. The
    /// ranges match the thresholds in getBracketPlacement for the same platform and bracket:
    /// non-WebGL bracket 9, tier 6 is 16 - 35, which holds place 20. A change to one table needs
    /// the same change to the other. Brackets outside 1 to 10, including 0, use the last group. Any
    /// placeNum other than 1 to 8 gets the open-ended label.
    /// </summary>
    public string getPlacementsTexts(int bracketNum, int placeNum)
    {
        // The platform is checked on every call. WebGL builds get their own ranges, which end at
        // lower places.
        if (Application.platform != RuntimePlatform.WebGLPlayer)
        {
            if (bracketNum == 1 || bracketNum == 2)
            {
                if (placeNum == 1) { return "1"; }
                else if (placeNum == 2) { return "2"; }
                else if (placeNum == 3) { return "3"; }
                else if (placeNum == 4) { return "4"; }
                else if (placeNum == 5) { return "5"; }
                else if (placeNum == 6) { return "6 - 7"; }
                else if (placeNum == 7) { return "8 - 10"; }
                else if (placeNum == 8) { return "11 - 15"; }
                else { return "16+"; }
            }
            else if (bracketNum == 3 || bracketNum == 4)
            {
                if (placeNum == 1) { return "1"; }
                else if (placeNum == 2) { return "2"; }
                else if (placeNum == 3) { return "3"; }
                else if (placeNum == 4) { return "4"; }
                else if (placeNum == 5) { return "5 - 6"; }
                else if (placeNum == 6) { return "7 - 10"; }
                else if (placeNum == 7) { return "11 - 15"; }
                else if (placeNum == 8) { return "16 - 25"; }
                else { return "26+"; }
            }
            else if (bracketNum == 5 || bracketNum == 6)
            {
                if (placeNum == 1) { return "1"; }
                else if (placeNum == 2) { return "2"; }
                else if (placeNum == 3) { return "3"; }
                else if (placeNum == 4) { return "4 - 5"; }
                else if (placeNum == 5) { return "6 - 7"; }
                else if (placeNum == 6) { return "8 - 15"; }
                else if (placeNum == 7) { return "16 - 25"; }
                else if (placeNum == 8) { return "26 - 50"; }
                else { return "51+"; }
            }
            else if (bracketNum == 7 || bracketNum == 8)
            {
                if (placeNum == 1) { return "1"; }
                else if (placeNum == 2) { return "2"; }
                else if (placeNum == 3) { return "3"; }
                else if (placeNum == 4) { return "4 - 5"; }
                else if (placeNum == 5) { return "6 - 10"; }
                else if (placeNum == 6) { return "11 - 25"; }
                else if (placeNum == 7) { return "26 - 50"; }
                else if (placeNum == 8) { return "51 - 100"; }
                else { return "101+"; }
            }
            else if (bracketNum == 9 || bracketNum == 10)
            {
                if (placeNum == 1) { return "1"; }
                else if (placeNum == 2) { return "2 - 3"; }
                else if (placeNum == 3) { return "4 - 5"; }
                else if (placeNum == 4) { return "6 - 8"; }
                else if (placeNum == 5) { return "9 - 15"; }
                else if (placeNum == 6) { return "16 - 35"; }
                else if (placeNum == 7) { return "36 - 75"; }
                else if (placeNum == 8) { return "76 - 150"; }
                else { return "151+"; }
            }
            else
            {
                if (placeNum == 1) { return "1"; }
                else if (placeNum == 2) { return "2 - 3"; }
                else if (placeNum == 3) { return "4 - 5"; }
                else if (placeNum == 4) { return "6 - 10"; }
                else if (placeNum == 5) { return "11 - 25"; }
                else if (placeNum == 6) { return "26 - 50"; }
                else if (placeNum == 7) { return "51 - 100"; }
                else if (placeNum == 8) { return "101 - 250"; }
                else { return "251+"; }
            }
        }
        else
        {
            //These will be a little smaller for kongregate, to act as a buffer
            if (bracketNum == 1 || bracketNum == 2 || bracketNum == 3 || bracketNum == 4)
            {
                // On WebGL, brackets 1 to 4 use the same ranges that brackets 1 and 2 use
                // elsewhere.
                if (placeNum == 1) { return "1"; }
                else if (placeNum == 2) { return "2"; }
                else if (placeNum == 3) { return "3"; }
                else if (placeNum == 4) { return "4"; }
                else if (placeNum == 5) { return "5"; }
                else if (placeNum == 6) { return "6 - 7"; }
                else if (placeNum == 7) { return "8 - 10"; }
                else if (placeNum == 8) { return "11 - 15"; }
                else { return "16+"; }
            }
            else if (bracketNum == 5 || bracketNum == 6)
            {
                if (placeNum == 1) { return "1"; }
                else if (placeNum == 2) { return "2"; }
                else if (placeNum == 3) { return "3"; }
                else if (placeNum == 4) { return "4"; }
                else if (placeNum == 5) { return "5 - 6"; }
                else if (placeNum == 6) { return "7 - 8"; }
                else if (placeNum == 7) { return "9 - 12"; }
                else if (placeNum == 8) { return "13 - 20"; }
                else { return "21+"; }
            }
            else if (bracketNum == 7 || bracketNum == 8)
            {
                if (placeNum == 1) { return "1"; }
                else if (placeNum == 2) { return "2"; }
                else if (placeNum == 3) { return "3"; }
                else if (placeNum == 4) { return "4 - 5"; }
                else if (placeNum == 5) { return "6 - 7"; }
                else if (placeNum == 6) { return "8 - 10"; }
                else if (placeNum == 7) { return "11 - 15"; }
                else if (placeNum == 8) { return "16 - 25"; }
                else { return "26+"; }
            }
            else if (bracketNum == 9 || bracketNum == 10)
            {
                if (placeNum == 1) { return "1"; }
                else if (placeNum == 2) { return "2"; }
                else if (placeNum == 3) { return "3 - 4"; }
                else if (placeNum == 4) { return "5 - 6"; }
                else if (placeNum == 5) { return "7 - 10"; }
                else if (placeNum == 6) { return "11 - 15"; }
                else if (placeNum == 7) { return "16 - 25"; }
                else if (placeNum == 8) { return "26 - 35"; }
                else { return "36+"; }
            }
            else
            {
                if (placeNum == 1) { return "1"; }
                else if (placeNum == 2) { return "2 - 3"; }
                else if (placeNum == 3) { return "4 - 5"; }
                else if (placeNum == 4) { return "6 - 8"; }
                else if (placeNum == 5) { return "9 - 12"; }
                else if (placeNum == 6) { return "13 - 20"; }
                else if (placeNum == 7) { return "21 - 30"; }
                else if (placeNum == 8) { return "31 - 50"; }
                else { return "51+"; }
            }
        }
    }

    #endregion OnStart


    #region Clicked
    /// <summary>
    /// Switches to the rankings tab and refreshes it. There is no isLoaded check, so during a fetch
    /// this only keeps the loading panel up, or starts a new fetch once the timer allows.
    /// </summary>
    public void clickedRankingsButton()
    {
        // The rank and rewards panels are exclusive: each tab handler turns one on and the other
        // off.
        rankPanel.SetActive(true);
        rewardsPanel.SetActive(false);

        selectedBg.transform.localPosition = rankButton.transform.localPosition;
        // The open tab's label is green and the other is white, here and in clickedRewardsButton.
        rankButtonText.color = UIManager.colorGreen;
        rewardsButtonText.color = UIManager.colorWhite;

        updateRankPanel();
    }
    /// <summary>
    /// Switches to the rewards tab only after loading has finished, then refills the table so the
    /// highlight reflects the savedYourPos found when the rows were drawn.
    /// </summary>
    public void clickedRewardsButton()
    {
        if (!isLoaded) { return; }

        rankPanel.SetActive(false);
        rewardsPanel.SetActive(true);

        selectedBg.transform.localPosition = rewardsButton.transform.localPosition;
        rankButtonText.color = UIManager.colorWhite;
        rewardsButtonText.color = UIManager.colorGreen;

        updateRewardsPanel();
    }

    /// <summary>
    /// The join confirmation opens only after the current fetch has finished.
    /// </summary>
    public void clickedJoinButton()
    {
        if (!isLoaded) { return; }

        joinConfirmPanel.SetActive(true);
    }

    /// <summary>
    /// Commits the join. It stores the bracket from the last fetch, resets the score, boost and
    /// claimed flags, records today's date, and uploads a score of 0 to the bracket statistic. It
    /// then closes the panels and restarts play. The upload is not waited on, so the local changes
    /// and the restart happen whatever the reply.
    /// </summary>
    public void clickedJoinConfirmButton()
    {
        GameManager.Instance.tournActive = true;
        // savedYourBracket was set by updateLeaderboards. This method does not check isLoaded
        // itself and relies on clickedJoinButton's check.
        GameManager.Instance.tournBracket = savedYourBracket;
        GameManager.Instance.tournClaimedReward = false;
        // Stored with DateTime.ToString in the current culture and parsed back by
        // Convert.ToDateTime in updateLeaderboards, where only the Date part is compared.
        GameManager.Instance.tournLastDate = GameManager.Instance.currTime.Date.ToString();
        GameManager.Instance.tournScore = 0;
        GameManager.Instance.iapTournBoost = false;

        // Built after tournBracket is assigned, so it names the same statistic that
        // updateLeaderboards reads for this bracket.
        string bString = "Tourn B" + GameManager.Instance.tournBracket.ToString();
        var request = new UpdatePlayerStatisticsRequest
        {
            Statistics = new List<StatisticUpdate>
                {
                    new StatisticUpdate { StatisticName = bString, Value = GameManager.Instance.tournScore}
                }
        };
        // Both callbacks are empty, so a failed upload leaves the local join in place and nothing
        // here retries it.
        PlayFabClientAPI.UpdatePlayerStatistics(request,
            result =>
            {
                //don't need to do anything. Just continue on
            },
            error =>
            {
                //for some reason couldn't set, maybe connection issue
            }
        );

        UIManager.Instance.tournPanel.SetActive(false);
        joinConfirmPanel.SetActive(false);

        // Every current enemy is set idle before buttonDefeatRestart(false) and checkTimes run.
        for (int i = 0; i < EnemyManager.Instance.listCurrEnemies.Count; i++)
        {
            EnemyManager.Instance.listCurrEnemies[i].makeGoIdle();
        }
        UIManager.Instance.buttonDefeatRestart(false);
        GameManager.Instance.checkTimes();
    }

    /// <summary>
    /// Opens the boost purchase panel, but only after loading has finished.
    /// </summary>
    public void clickedIapBoostButton()
    {
        if (!isLoaded) { return; }

        UIManager.Instance.tournBoostPanel.SetActive(true);

        if (Application.platform == RuntimePlatform.WebGLPlayer) //kong wont load list of purchasables, so we need to hack it
        {
            UIManager.Instance.tournBoostBuyButtonKong.SetActive(true);
        }
    }

    /// <summary>
    /// Pays out from the last drawn table. The tier from savedYourPos picks five reward counts for
    /// savedYourBracket. These go to TournRewardsPanel along with the bracket and place, then the
    /// claim panel opens and the tournament is marked inactive. A place of 0 still pays, at tier 9.
    /// </summary>
    public void clickedClaimButton()
    {
        if (!isLoaded) { return; }

        GameManager.Instance.iapTournBoost = false;

        int payoutTier = getBracketPlacement(savedYourBracket);

        tournRewardsPanel.bracketNum = savedYourBracket;
        // This is the place the player saw, not the tier. For example, place 20 in bracket 9 on a
        // non-WebGL build passes 20 here and tier 6 to the getters.
        tournRewardsPanel.placeNum = savedYourPos;
        // Worked example: bracket 7 at tier 6 gives 13 common, 7 uncommon, 4 rare, 2 ultra and 0
        // legendary.
        tournRewardsPanel.commonNum = getCommonReward(savedYourBracket, payoutTier);
        tournRewardsPanel.uncommonNum = getUncommonReward(savedYourBracket, payoutTier);
        tournRewardsPanel.rareNum = getRareReward(savedYourBracket, payoutTier);
        tournRewardsPanel.ultraNum = getUltraReward(savedYourBracket, payoutTier);
        tournRewardsPanel.legendaryNum = getLegendaryReward(savedYourBracket, payoutTier);

        claimPanel.SetActive(true);
        // The tournament panel closes as the claim panel opens.
        UIManager.Instance.tournPanel.SetActive(false);

        // With tournActive false, a later updateLeaderboards keeps the stored bracket only while
        // the reward is unclaimed and the join date still matches tournOnDate.
        GameManager.Instance.tournActive = false;
    }

    /// <summary>
    /// This maps savedYourPos, not a passed-in position, to a payout tier from 1 to 9. For example,
    /// on a non-WebGL build, bracket 9 at place 20 gives tier 6. A position of 0, a place not
    /// found in the fetched rows, gives the last tier, 9.
    /// </summary>
    public int getBracketPlacement(int _useBracket)
    {
        if (savedYourPos == 0) { return 9; }

        if (Application.platform != RuntimePlatform.WebGLPlayer)
        {
            //this is the bracket payout spots
            if (_useBracket == 1 || _useBracket == 2)
            {
                // Each chain tests upper bounds in rising order, and a place takes the first tier
                // whose bound it does not pass. Place 6 in bracket 1 fails the 5 test and stops at
                // the 7 test, giving tier 6.
                if (savedYourPos <= 1) { return 1; }
                else if (savedYourPos <= 2) { return 2; }
                else if (savedYourPos <= 3) { return 3; }
                else if (savedYourPos <= 4) { return 4; }
                else if (savedYourPos <= 5) { return 5; }
                else if (savedYourPos <= 7) { return 6; }
                else if (savedYourPos <= 10) { return 7; }
                else if (savedYourPos <= 15) { return 8; }
                else { return 9; }
            }
            else if (_useBracket == 3 || _useBracket == 4)
            {
                // Brackets 3 and 4 widen the lower tiers: place 20 is tier 8 here but tier 9 in
                // brackets 1 and 2.
                if (savedYourPos <= 1) { return 1; }
                else if (savedYourPos <= 2) { return 2; }
                else if (savedYourPos <= 3) { return 3; }
                else if (savedYourPos <= 4) { return 4; }
                else if (savedYourPos <= 6) { return 5; }
                else if (savedYourPos <= 10) { return 6; }
                else if (savedYourPos <= 15) { return 7; }
                else if (savedYourPos <= 25) { return 8; }
                else { return 9; }
            }
            else if (_useBracket == 5 || _useBracket == 6)
            {
                if (savedYourPos <= 1) { return 1; }
                else if (savedYourPos <= 2) { return 2; }
                else if (savedYourPos <= 3) { return 3; }
                else if (savedYourPos <= 5) { return 4; }
                else if (savedYourPos <= 7) { return 5; }
                else if (savedYourPos <= 15) { return 6; }
                else if (savedYourPos <= 25) { return 7; }
                else if (savedYourPos <= 50) { return 8; }
                else { return 9; }
            }
            else if (_useBracket == 7 || _useBracket == 8)
            {
                if (savedYourPos <= 1) { return 1; }
                else if (savedYourPos <= 2) { return 2; }
                else if (savedYourPos <= 3) { return 3; }
                else if (savedYourPos <= 5) { return 4; }
                else if (savedYourPos <= 10) { return 5; }
                else if (savedYourPos <= 25) { return 6; }
                else if (savedYourPos <= 50) { return 7; }
                else if (savedYourPos <= 100) { return 8; }
                else { return 9; }
            }
            else if (_useBracket == 9 || _useBracket == 10)
            {
                if (savedYourPos <= 1) { return 1; }
                else if (savedYourPos <= 3) { return 2; }
                else if (savedYourPos <= 5) { return 3; }
                else if (savedYourPos <= 8) { return 4; }
                else if (savedYourPos <= 15) { return 5; }
                else if (savedYourPos <= 35) { return 6; }
                else if (savedYourPos <= 75) { return 7; }
                else if (savedYourPos <= 150) { return 8; }
                else { return 9; }
            }
            else
            {
                // This last group covers brackets 11 and 12 and any other value, so with bracket 0
                // a place of 200 still gets tier 8.
                if (savedYourPos <= 1) { return 1; }
                else if (savedYourPos <= 3) { return 2; }
                else if (savedYourPos <= 5) { return 3; }
                else if (savedYourPos <= 10) { return 4; }
                else if (savedYourPos <= 25) { return 5; }
                else if (savedYourPos <= 50) { return 6; }
                else if (savedYourPos <= 100) { return 7; }
                else if (savedYourPos <= 250) { return 8; }
                else { return 9; }
            }
        }
        else
        {
            //This section is for kongregate, the bracket payouts are a little off to buffer the scores that don't properly fill it
            if (_useBracket == 1 || _useBracket == 2 || _useBracket == 3 || _useBracket == 4)
            {
                // On WebGL, brackets 1 to 4 share the thresholds that brackets 1 and 2 use
                // elsewhere.
                if (savedYourPos <= 1) { return 1; }
                else if (savedYourPos <= 2) { return 2; }
                else if (savedYourPos <= 3) { return 3; }
                else if (savedYourPos <= 4) { return 4; }
                else if (savedYourPos <= 5) { return 5; }
                else if (savedYourPos <= 7) { return 6; }
                else if (savedYourPos <= 10) { return 7; }
                else if (savedYourPos <= 15) { return 8; }
                else { return 9; }
            }
            else if (_useBracket == 5 || _useBracket == 6)
            {
                if (savedYourPos <= 1) { return 1; }
                else if (savedYourPos <= 2) { return 2; }
                else if (savedYourPos <= 3) { return 3; }
                else if (savedYourPos <= 4) { return 4; }
                else if (savedYourPos <= 6) { return 5; }
                else if (savedYourPos <= 8) { return 6; }
                else if (savedYourPos <= 12) { return 7; }
                else if (savedYourPos <= 20) { return 8; }
                else { return 9; }
            }
            else if (_useBracket == 7 || _useBracket == 8)
            {
                if (savedYourPos <= 1) { return 1; }
                else if (savedYourPos <= 2) { return 2; }
                else if (savedYourPos <= 3) { return 3; }
                else if (savedYourPos <= 5) { return 4; }
                else if (savedYourPos <= 7) { return 5; }
                else if (savedYourPos <= 10) { return 6; }
                else if (savedYourPos <= 15) { return 7; }
                else if (savedYourPos <= 25) { return 8; }
                else { return 9; }
            }
            else if (_useBracket == 9 || _useBracket == 10)
            {
                if (savedYourPos <= 1) { return 1; }
                else if (savedYourPos <= 2) { return 2; }
                else if (savedYourPos <= 4) { return 3; }
                else if (savedYourPos <= 6) { return 4; }
                else if (savedYourPos <= 10) { return 5; }
                else if (savedYourPos <= 15) { return 6; }
                else if (savedYourPos <= 25) { return 7; }
                else if (savedYourPos <= 35) { return 8; }
                else { return 9; }
            }
            else
            {
                // WebGL's last group ends tier 8 at place 50, so place 51 and beyond all pay tier
                // 9, against 250 off WebGL.
                if (savedYourPos <= 1) { return 1; }
                else if (savedYourPos <= 3) { return 2; }
                else if (savedYourPos <= 5) { return 3; }
                else if (savedYourPos <= 8) { return 4; }
                else if (savedYourPos <= 12) { return 5; }
                else if (savedYourPos <= 20) { return 6; }
                else if (savedYourPos <= 30) { return 7; }
                else if (savedYourPos <= 50) { return 8; }
                else { return 9; }
            }
        }
    }

    /// <summary>
    /// Returns the common count for a bracket and payout tier. Brackets 1 to 4 share one set of
    /// values. Any bracket outside 1 to 11, including 0, uses the bracket-12 values, and any tier
    /// other than 1 to 8 gets the tier-9 value. Counts never rise as the tier number rises: bracket
    /// 10 pays 15 at tier 1 and 5 at tier 9.
    /// </summary>
    public int getCommonReward(int bracketNum, int placeNum)
    {
        if (bracketNum == 1 || bracketNum == 2 || bracketNum == 3 || bracketNum == 4)
        {
            if (placeNum == 1) { return 25; }
            else if (placeNum == 2) { return 23; }
            else if (placeNum == 3) { return 21; }
            else if (placeNum == 4) { return 20; }
            else if (placeNum == 5) { return 19; }
            else if (placeNum == 6) { return 18; }
            else if (placeNum == 7) { return 17; }
            else if (placeNum == 8) { return 16; }
            else { return 15; }
        }
        else if (bracketNum == 5)
        {
            if (placeNum == 1) { return 22; }
            else if (placeNum == 2) { return 20; }
            else if (placeNum == 3) { return 18; }
            else if (placeNum == 4) { return 17; }
            else if (placeNum == 5) { return 16; }
            else if (placeNum == 6) { return 15; }
            else if (placeNum == 7) { return 14; }
            else if (placeNum == 8) { return 13; }
            else { return 12; }
        }
        else if (bracketNum == 6)
        {
            // Brackets 6 and 7 hold identical values, as do 8 and 9 and also 10 and 11. Each is
            // written out on its own, so a change to one does not carry to its twin.
            if (placeNum == 1) { return 20; }
            else if (placeNum == 2) { return 18; }
            else if (placeNum == 3) { return 16; }
            else if (placeNum == 4) { return 15; }
            else if (placeNum == 5) { return 14; }
            else if (placeNum == 6) { return 13; }
            else if (placeNum == 7) { return 12; }
            else if (placeNum == 8) { return 11; }
            else { return 10; }
        }
        else if (bracketNum == 7)
        {
            if (placeNum == 1) { return 20; }
            else if (placeNum == 2) { return 18; }
            else if (placeNum == 3) { return 16; }
            else if (placeNum == 4) { return 15; }
            else if (placeNum == 5) { return 14; }
            else if (placeNum == 6) { return 13; }
            else if (placeNum == 7) { return 12; }
            else if (placeNum == 8) { return 11; }
            else { return 10; }
        }
        else if (bracketNum == 8)
        {
            if (placeNum == 1) { return 18; }
            else if (placeNum == 2) { return 15; }
            else if (placeNum == 3) { return 13; }
            else if (placeNum == 4) { return 12; }
            else if (placeNum == 5) { return 11; }
            else if (placeNum == 6) { return 10; }
            else if (placeNum == 7) { return 9; }
            else if (placeNum == 8) { return 8; }
            else { return 7; }
        }
        else if (bracketNum == 9)
        {
            if (placeNum == 1) { return 18; }
            else if (placeNum == 2) { return 15; }
            else if (placeNum == 3) { return 13; }
            else if (placeNum == 4) { return 12; }
            else if (placeNum == 5) { return 11; }
            else if (placeNum == 6) { return 10; }
            else if (placeNum == 7) { return 9; }
            else if (placeNum == 8) { return 8; }
            else { return 7; }
        }
        else if (bracketNum == 10)
        {
            if (placeNum == 1) { return 15; }
            else if (placeNum == 2) { return 12; }
            else if (placeNum == 3) { return 11; }
            else if (placeNum == 4) { return 10; }
            else if (placeNum == 5) { return 9; }
            else if (placeNum == 6) { return 8; }
            else if (placeNum == 7) { return 7; }
            else if (placeNum == 8) { return 6; }
            else { return 5; }
        }
        else if (bracketNum == 11)
        {
            if (placeNum == 1) { return 15; }
            else if (placeNum == 2) { return 12; }
            else if (placeNum == 3) { return 11; }
            else if (placeNum == 4) { return 10; }
            else if (placeNum == 5) { return 9; }
            else if (placeNum == 6) { return 8; }
            else if (placeNum == 7) { return 7; }
            else if (placeNum == 8) { return 6; }
            else { return 5; }
        }
        else
        {
            if (placeNum == 1) { return 12; }
            else if (placeNum == 2) { return 10; }
            else if (placeNum == 3) { return 9; }
            else if (placeNum == 4) { return 8; }
            else if (placeNum == 5) { return 7; }
            else if (placeNum == 6) { return 6; }
            else if (placeNum == 7) { return 5; }
            else if (placeNum == 8) { return 4; }
            else { return 3; }
        }
    }
    /// <summary>
    /// Uncommon counts by bracket and tier. Several chains stop testing at tier 7, so tiers 8 and 9
    /// share the last value there. For example, brackets 1 to 4 give 10 at tiers 7, 8 and 9, and
    /// bracket 7 gives 5 at both tiers 8 and 9.
    /// </summary>
    public int getUncommonReward(int bracketNum, int placeNum)
    {
        if (bracketNum == 1 || bracketNum == 2 || bracketNum == 3 || bracketNum == 4)
        {
            if (placeNum == 1) { return 18; }
            else if (placeNum == 2) { return 16; }
            else if (placeNum == 3) { return 14; }
            else if (placeNum == 4) { return 13; }
            else if (placeNum == 5) { return 12; }
            else if (placeNum == 6) { return 11; }
            else if (placeNum == 7) { return 10; }
            else { return 10; }
        }
        else if (bracketNum == 5)
        {
            if (placeNum == 1) { return 15; }
            else if (placeNum == 2) { return 12; }
            else if (placeNum == 3) { return 11; }
            else if (placeNum == 4) { return 10; }
            else if (placeNum == 5) { return 10; }
            else if (placeNum == 6) { return 10; }
            else if (placeNum == 7) { return 9; }
            else { return 9; }
        }
        else if (bracketNum == 6)
        {
            if (placeNum == 1) { return 12; }
            else if (placeNum == 2) { return 10; }
            else if (placeNum == 3) { return 9; }
            else if (placeNum == 4) { return 9; }
            else if (placeNum == 5) { return 9; }
            else if (placeNum == 6) { return 8; }
            else if (placeNum == 7) { return 8; }
            else if (placeNum == 8) { return 8; }
            else { return 7; }
        }
        else if (bracketNum == 7)
        {
            if (placeNum == 1) { return 10; }
            else if (placeNum == 2) { return 9; }
            else if (placeNum == 3) { return 8; }
            else if (placeNum == 4) { return 8; }
            else if (placeNum == 5) { return 7; }
            else if (placeNum == 6) { return 7; }
            else if (placeNum == 7) { return 6; }
            else { return 5; }
        }
        else if (bracketNum == 8)
        {
            if (placeNum == 1) { return 8; }
            else if (placeNum == 2) { return 8; }
            else if (placeNum == 3) { return 7; }
            else if (placeNum == 4) { return 6; }
            else if (placeNum == 5) { return 6; }
            else if (placeNum == 6) { return 5; }
            else if (placeNum == 7) { return 4; }
            else { return 3; }
        }
        else if (bracketNum == 9)
        {
            if (placeNum == 1) { return 8; }
            else if (placeNum == 2) { return 8; }
            else if (placeNum == 3) { return 7; }
            else if (placeNum == 4) { return 6; }
            else if (placeNum == 5) { return 6; }
            else if (placeNum == 6) { return 5; }
            else if (placeNum == 7) { return 4; }
            else if (placeNum == 8) { return 3; }
            else { return 2; }
        }
        else if (bracketNum == 10)
        {
            if (placeNum == 1) { return 7; }
            else if (placeNum == 2) { return 6; }
            else if (placeNum == 3) { return 5; }
            else if (placeNum == 4) { return 4; }
            else if (placeNum == 5) { return 3; }
            else if (placeNum == 6) { return 2; }
            else if (placeNum == 7) { return 2; }
            else if (placeNum == 8) { return 2; }
            else { return 1; }
        }
        else if (bracketNum == 11)
        {
            if (placeNum == 1) { return 6; }
            else if (placeNum == 2) { return 5; }
            else if (placeNum == 3) { return 4; }
            else if (placeNum == 4) { return 3; }
            else if (placeNum == 5) { return 2; }
            else if (placeNum == 6) { return 1; }
            else if (placeNum == 7) { return 1; }
            else if (placeNum == 8) { return 1; }
            else { return 0; }
        }
        else
        {
            // This chain also catches any bracket outside 1 to 11, so bracket 0 pays 5 at tier 1
            // and nothing from tier 6 on.
            if (placeNum == 1) { return 5; }
            else if (placeNum == 2) { return 4; }
            else if (placeNum == 3) { return 3; }
            else if (placeNum == 4) { return 2; }
            else if (placeNum == 5) { return 1; }
            else if (placeNum == 6) { return 0; }
            else if (placeNum == 7) { return 0; }
            else { return 0; }
        }
    }
    /// <summary>
    /// Rare counts by bracket and tier. Bracket 12's chain stops at tier 5, so tiers 5 to 9 all
    /// give 0 there. Bracket 11 pays 1 only down to tier 5, and brackets 9 and 10 pay nothing at
    /// tier 9. A count of 0 is still passed to TournRewardsPanel and shown in the table.
    /// </summary>
    public int getRareReward(int bracketNum, int placeNum)
    {
        if (bracketNum == 1 || bracketNum == 2 || bracketNum == 3 || bracketNum == 4)
        {
            if (placeNum == 1) { return 15; }
            else if (placeNum == 2) { return 12; }
            else if (placeNum == 3) { return 10; }
            else if (placeNum == 4) { return 9; }
            else if (placeNum == 5) { return 9; }
            else if (placeNum == 6) { return 9; }
            else if (placeNum == 7) { return 8; }
            else { return 8; }
        }
        else if (bracketNum == 5)
        {
            if (placeNum == 1) { return 12; }
            else if (placeNum == 2) { return 10; }
            else if (placeNum == 3) { return 9; }
            else if (placeNum == 4) { return 9; }
            else if (placeNum == 5) { return 8; }
            else if (placeNum == 6) { return 8; }
            else if (placeNum == 7) { return 7; }
            else if (placeNum == 8) { return 7; }
            else { return 6; }
        }
        else if (bracketNum == 6)
        {
            if (placeNum == 1) { return 10; }
            else if (placeNum == 2) { return 8; }
            else if (placeNum == 3) { return 8; }
            else if (placeNum == 4) { return 7; }
            else if (placeNum == 5) { return 6; }
            else if (placeNum == 6) { return 6; }
            else if (placeNum == 7) { return 5; }
            else { return 4; }
        }
        else if (bracketNum == 7)
        {
            if (placeNum == 1) { return 8; }
            else if (placeNum == 2) { return 6; }
            else if (placeNum == 3) { return 5; }
            else if (placeNum == 4) { return 5; }
            else if (placeNum == 5) { return 4; }
            else if (placeNum == 6) { return 4; }
            else if (placeNum == 7) { return 3; }
            else { return 3; }
        }
        else if (bracketNum == 8)
        {
            if (placeNum == 1) { return 6; }
            else if (placeNum == 2) { return 5; }
            else if (placeNum == 3) { return 4; }
            else if (placeNum == 4) { return 3; }
            else if (placeNum == 5) { return 3; }
            else if (placeNum == 6) { return 2; }
            else if (placeNum == 7) { return 2; }
            else { return 1; }
        }
        else if (bracketNum == 9)
        {
            if (placeNum == 1) { return 4; }
            else if (placeNum == 2) { return 4; }
            else if (placeNum == 3) { return 3; }
            else if (placeNum == 4) { return 3; }
            else if (placeNum == 5) { return 2; }
            else if (placeNum == 6) { return 2; }
            else if (placeNum == 7) { return 1; }
            else if (placeNum == 8) { return 1; }
            else { return 0; }
        }
        else if (bracketNum == 10)
        {
            if (placeNum == 1) { return 3; }
            else if (placeNum == 2) { return 3; }
            else if (placeNum == 3) { return 2; }
            else if (placeNum == 4) { return 2; }
            else if (placeNum == 5) { return 2; }
            else if (placeNum == 6) { return 2; }
            else if (placeNum == 7) { return 1; }
            else if (placeNum == 8) { return 1; }
            else { return 0; }
        }
        else if (bracketNum == 11)
        {
            if (placeNum == 1) { return 2; }
            else if (placeNum == 2) { return 2; }
            else if (placeNum == 3) { return 1; }
            else if (placeNum == 4) { return 1; }
            else if (placeNum == 5) { return 1; }
            else if (placeNum == 6) { return 0; }
            else if (placeNum == 7) { return 0; }
            else { return 0; }
        }
        else
        {
            if (placeNum == 1) { return 2; }
            else if (placeNum == 2) { return 1; }
            else if (placeNum == 3) { return 1; }
            else if (placeNum == 4) { return 1; }
            else if (placeNum == 5) { return 0; }
            else { return 0; }
        }
    }
    /// <summary>
    /// Ultra counts by bracket and tier. Bracket 12, and any bracket outside 1 to 11, pays 0 at
    /// every tier. Bracket 11 pays only at tier 1, and bracket 10 pays 1 at tiers 1 to 3.
    /// </summary>
    public int getUltraReward(int bracketNum, int placeNum)
    {
        if (bracketNum == 1 || bracketNum == 2 || bracketNum == 3 || bracketNum == 4)
        {
            if (placeNum == 1) { return 10; }
            else if (placeNum == 2) { return 9; }
            else if (placeNum == 3) { return 8; }
            else if (placeNum == 4) { return 8; }
            else if (placeNum == 5) { return 7; }
            else if (placeNum == 6) { return 6; }
            else if (placeNum == 7) { return 6; }
            else if (placeNum == 8) { return 6; }
            else { return 5; }
        }
        else if (bracketNum == 5)
        {
            if (placeNum == 1) { return 8; }
            else if (placeNum == 2) { return 7; }
            else if (placeNum == 3) { return 6; }
            else if (placeNum == 4) { return 6; }
            else if (placeNum == 5) { return 5; }
            else if (placeNum == 6) { return 5; }
            else if (placeNum == 7) { return 4; }
            else if (placeNum == 8) { return 3; }
            else { return 2; }
        }
        else if (bracketNum == 6)
        {
            if (placeNum == 1) { return 7; }
            else if (placeNum == 2) { return 6; }
            else if (placeNum == 3) { return 5; }
            else if (placeNum == 4) { return 5; }
            else if (placeNum == 5) { return 4; }
            else if (placeNum == 6) { return 3; }
            else if (placeNum == 7) { return 3; }
            else if (placeNum == 8) { return 3; }
            else { return 2; }
        }
        else if (bracketNum == 7)
        {
            if (placeNum == 1) { return 5; }
            else if (placeNum == 2) { return 4; }
            else if (placeNum == 3) { return 4; }
            else if (placeNum == 4) { return 3; }
            else if (placeNum == 5) { return 3; }
            else if (placeNum == 6) { return 2; }
            else if (placeNum == 7) { return 2; }
            else if (placeNum == 8) { return 2; }
            else { return 1; }
        }
        else if (bracketNum == 8)
        {
            if (placeNum == 1) { return 4; }
            else if (placeNum == 2) { return 3; }
            else if (placeNum == 3) { return 2; }
            else if (placeNum == 4) { return 2; }
            else if (placeNum == 5) { return 1; }
            else if (placeNum == 6) { return 1; }
            else if (placeNum == 7) { return 1; }
            else if (placeNum == 8) { return 1; }
            else { return 0; }
        }
        else if (bracketNum == 9)
        {
            if (placeNum == 1) { return 2; }
            else if (placeNum == 2) { return 2; }
            else if (placeNum == 3) { return 1; }
            else if (placeNum == 4) { return 1; }
            else if (placeNum == 5) { return 1; }
            else if (placeNum == 6) { return 1; }
            else if (placeNum == 7) { return 0; }
            else { return 0; }
        }
        else if (bracketNum == 10)
        {
            if (placeNum == 1) { return 1; }
            else if (placeNum == 2) { return 1; }
            else if (placeNum == 3) { return 1; }
            else if (placeNum == 4) { return 0; }
            else if (placeNum == 5) { return 0; }
            else if (placeNum == 6) { return 0; }
            else if (placeNum == 7) { return 0; }
            else { return 0; }
        }
        else if (bracketNum == 11)
        {
            if (placeNum == 1) { return 1; }
            else if (placeNum == 2) { return 0; }
            else if (placeNum == 3) { return 0; }
            else if (placeNum == 4) { return 0; }
            else if (placeNum == 5) { return 0; }
            else if (placeNum == 6) { return 0; }
            else if (placeNum == 7) { return 0; }
            else { return 0; }
        }
        else
        {
            if (placeNum == 1) { return 0; }
            else if (placeNum == 2) { return 0; }
            else if (placeNum == 3) { return 0; }
            else if (placeNum == 4) { return 0; }
            else if (placeNum == 5) { return 0; }
            else if (placeNum == 6) { return 0; }
            else if (placeNum == 7) { return 0; }
            else { return 0; }
        }
    }
    /// <summary>
    /// Legendary counts by bracket and tier. Only brackets 1 to 9 pay any, bracket 9 only at tier
    /// 1. Brackets 10, 11 and 12, and any other bracket outside 1 to 9, return 0 for every tier.
    /// </summary>
    public int getLegendaryReward(int bracketNum, int placeNum)
    {
        if (bracketNum == 1 || bracketNum == 2 || bracketNum == 3 || bracketNum == 4)
        {
            if (placeNum == 1) { return 5; }
            else if (placeNum == 2) { return 4; }
            else if (placeNum == 3) { return 3; }
            else if (placeNum == 4) { return 3; }
            else if (placeNum == 5) { return 2; }
            else if (placeNum == 6) { return 2; }
            else if (placeNum == 7) { return 2; }
            else { return 1; }
        }
        else if (bracketNum == 5)
        {
            if (placeNum == 1) { return 4; }
            else if (placeNum == 2) { return 3; }
            else if (placeNum == 3) { return 3; }
            else if (placeNum == 4) { return 2; }
            else if (placeNum == 5) { return 2; }
            else if (placeNum == 6) { return 1; }
            else if (placeNum == 7) { return 1; }
            else { return 1; }
        }
        else if (bracketNum == 6)
        {
            if (placeNum == 1) { return 3; }
            else if (placeNum == 2) { return 2; }
            else if (placeNum == 3) { return 2; }
            else if (placeNum == 4) { return 1; }
            else if (placeNum == 5) { return 1; }
            else if (placeNum == 6) { return 1; }
            else if (placeNum == 7) { return 1; }
            else { return 0; }
        }
        else if (bracketNum == 7)
        {
            if (placeNum == 1) { return 2; }
            else if (placeNum == 2) { return 1; }
            else if (placeNum == 3) { return 1; }
            else if (placeNum == 4) { return 1; }
            else if (placeNum == 5) { return 1; }
            else if (placeNum == 6) { return 0; }
            else if (placeNum == 7) { return 0; }
            else { return 0; }
        }
        else if (bracketNum == 8)
        {
            if (placeNum == 1) { return 1; }
            else if (placeNum == 2) { return 1; }
            else if (placeNum == 3) { return 1; }
            else if (placeNum == 4) { return 0; }
            else if (placeNum == 5) { return 0; }
            else if (placeNum == 6) { return 0; }
            else if (placeNum == 7) { return 0; }
            else { return 0; }
        }
        else if (bracketNum == 9)
        {
            if (placeNum == 1) { return 1; }
            else if (placeNum == 2) { return 0; }
            else if (placeNum == 3) { return 0; }
            else if (placeNum == 4) { return 0; }
            else if (placeNum == 5) { return 0; }
            else if (placeNum == 6) { return 0; }
            else if (placeNum == 7) { return 0; }
            else { return 0; }
        }
        else if (bracketNum == 10)
        {
            if (placeNum == 1) { return 0; }
            else if (placeNum == 2) { return 0; }
            else if (placeNum == 3) { return 0; }
            else if (placeNum == 4) { return 0; }
            else if (placeNum == 5) { return 0; }
            else if (placeNum == 6) { return 0; }
            else if (placeNum == 7) { return 0; }
            else { return 0; }
        }
        else if (bracketNum == 11)
        {
            if (placeNum == 1) { return 0; }
            else if (placeNum == 2) { return 0; }
            else if (placeNum == 3) { return 0; }
            else if (placeNum == 4) { return 0; }
            else if (placeNum == 5) { return 0; }
            else if (placeNum == 6) { return 0; }
            else if (placeNum == 7) { return 0; }
            else { return 0; }
        }
        else
        {
            if (placeNum == 1) { return 0; }
            else if (placeNum == 2) { return 0; }
            else if (placeNum == 3) { return 0; }
            else if (placeNum == 4) { return 0; }
            else if (placeNum == 5) { return 0; }
            else if (placeNum == 6) { return 0; }
            else if (placeNum == 7) { return 0; }
            else { return 0; }
        }
    }
    #endregion Clicked


    /// <summary>
    /// Runs every frame while the panel is active. It only acts after the callbacks set isLoaded
    /// and before the table is drawn, because drawing hides the loading panel.
    /// </summary>
    void Update()
    {
        //Displaying leaderboard
        if (isLoaded && rankLoadingPanel.activeSelf)
        {
            // This goes through updateRankPanel rather than drawing directly, so if the timer
            // reaches 30 first, another fetch starts instead of a draw.
            updateRankPanel();
        }
    }
}
