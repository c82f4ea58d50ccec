/*
 * Drives the tournament, leaderboards and Kongregate store flows end to end against a file-backed
 * server store. Helpers write rival accounts and the player's statistics into the JSON file that
 * PlayFab.PlayFabStore reads, set the tournament title data, and put GameManager into the state a
 * save would hold. The tournament tests open the panel, wait for the rankings, then check boards,
 * brackets, joining, boosting and claiming. The leaderboards tests check six boards and the
 * not-connected cases, made by writing "down" over the store file or by
 * TestGame.ServerDownForAFrame. The purchase tests compare a snapshot of GameManager and hero
 * fields before and after each buy, and KongregatePage.AnswerPaid decides whether a purchase is
 * paid.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;
using UnityEngine;
using Xunit;

/// <summary>The tournament, the leaderboards panel and the Kongregate purchases.</summary>
public class ShopJobsTests
{
    // ---------------------------------------------------------------- helpers

    /// <summary>A returning player in the game scene, the server's time and the title data read:
    /// a highest-wave tournament held on the given day.</summary>
    static void startWithTournamentOn(DateTime day)
    {
        // The title data is written before checkTimes so that the time check reads it. The 1 s run
        // lets the server answers arrive and set tournStatus and currTime.
        TestGame.StartPlaying();
        // The date is written with the same DateTime.ToString format that joined stores in
        // tournLastDate and that the joining test compares against.
        TestGame.SetTitleData("TournamentDate", day.Date.ToString());
        TestGame.SetTitleData("TournamentType", "1");
        GameManager.Instance.checkTimes();
        TestGame.Run(1f);
    }

    /// <summary>The state a save holds for a player who joined the tournament of that day in a bracket.</summary>
    static void joined(DateTime day, int bracket, int status)
    {
        GameManager.Instance.tournLastDate = day.Date.ToString();
        GameManager.Instance.tournBracket = bracket;
        GameManager.Instance.tournClaimedReward = false;
        // The status codes as these tests use them: 0 opens nothing, 1 offers joining, 2 is a
        // running tournament, 3 offers the claim and 4 means no tournament.
        GameManager.Instance.tournActive = status == 2;
        GameManager.Instance.tournStatus = status;
    }

    /// <summary>Other players on the server, each holding one statistic.</summary>
    static void addRivals(string statistic, string name, params int[] values)
    {
        // Each call reads the store file afresh, so rivals from earlier calls and the player's own
        // account are kept.
        JsonNode store = TestGame.Store();
        JsonArray accounts = store["Accounts"].AsArray();
        for (int i = 0; i < values.Length; i++)
        {
            // Account ids take the array's current count, so ids stay distinct across calls and
            // never clash with the accounts already there.
            accounts.Add(new JsonObject
            {
                ["PlayFabId"] = "RIVAL" + accounts.Count,
                ["DisplayName"] = values.Length == 1 ? name : name + " " + (i + 1),
                ["Statistics"] = new JsonObject { [statistic] = values[i] }
            });
        }
        // The whole store is written back to the file the server side reads, so the change is seen
        // by the next request.
        System.IO.File.WriteAllText(PlayFab.PlayFabStore.FilePath, store.ToJsonString());
    }

    /// <summary>The player's own statistic on the server.</summary>
    static void setOwnStatistic(string statistic, int value)
    {
        JsonNode store = TestGame.Store();
        // LINQ First throws if the logged-in player's account is not in the store. A missing
        // Statistics object is created before the value is set.
        JsonNode me = store["Accounts"].AsArray().First(a => (string)a["PlayFabId"] == LoginManager.Instance.playFabID);
        if (me["Statistics"] == null) { me["Statistics"] = new JsonObject(); }
        me["Statistics"][statistic] = value;
        System.IO.File.WriteAllText(PlayFab.PlayFabStore.FilePath, store.ToJsonString());
    }

    /// <summary>GameManager's part of the last save (PlayerPrefs "UserData": Base64 of LZF of JSON).</summary>
    static JsonNode savedGame()
    {
        // The save is decoded in reverse: Base64 to bytes, LZF decompress, ASCII text, then JSON.
        // Its GameManagerData member is itself a JSON string, so it is parsed a second time.
        byte[] packed = Convert.FromBase64String(PlayerPrefs.GetString("UserData", ""));
        JsonNode save = JsonNode.Parse(System.Text.Encoding.ASCII.GetString(CLZF2.Decompress(packed)));
        return JsonNode.Parse((string)save["GameManagerData"]);
    }

    /// <summary>The sum of every tournament card level (GameManager.card*).</summary>
    static TournamentPanel tournPanel { get { return UIManager.Instance.tournPanel.GetComponent<TournamentPanel>(); } }

    /// <summary>What a purchase may change: resources, purchases, speed, money spent, heroes and collections.</summary>
    static Dictionary<string, string> purchaseState()
    {
        // Values are turned to strings with the invariant culture, so bools read "True" or "False"
        // whatever the machine's culture. Before and after snapshots then compare as plain
        // dictionaries.
        var state = new Dictionary<string, string>();
        string[] named = { "statMoneySpent", "leadMoneyDaily", "settings2xSpeed", "statHeroesUnlocked", "statHeroCollections" };
        foreach (var f in typeof(GameManager).GetFields())
        {
            // Keeps every field with a res, iap or heroColl prefix, plus the five named statistics
            // and settings.
            if (f.Name.StartsWith("res") || f.Name.StartsWith("iap") || f.Name.StartsWith("heroColl") || named.Contains(f.Name))
            {
                state[f.Name] = Convert.ToString(f.GetValue(GameManager.Instance), System.Globalization.CultureInfo.InvariantCulture);
            }
        }
        List<Tower> towers = TowerManager.Instance.listTowers;
        for (int i = 0; i < towers.Count; i++)
        {
            // Each hero becomes one string keyed by its index in listTowers. An unlock, a tier
            // change or an amount change all show up as a changed entry.
            state["tower" + i] = towers[i].isUnlocked + " tier " + towers[i].tierLevel + " amt " + towers[i].currTierAmt;
        }
        return state;
    }

    static IapPanel openStore()
    {
        UIManager ui = UIManager.Instance;
        // Tab index 5 of the main menu is the store. openLeaderboards uses index 4 in the same
        // way.
        ui.openMainMenu();
        ui.clickedMenuHeaderButton(ui.mainMenuButtons[5]);
        return ui.mainMenuPanels[5].GetComponent<IapPanel>();
    }

    /// <summary>
    /// Each purchase has a name that the other tables look it up by, the IapManagerKong call that
    /// buys it, and the item id the fake Kongregate page must record.
    /// </summary>
    static readonly (string name, Action<IapManagerKong> buy, string item)[] purchases =
    {
        ("2x game speed", k => k.buy2xGameSpeed(), "ihtd.2xgamespeed"),
        ("2x gold drop", k => k.buy2xGoldDrop(), "ihtd.2xgolddrop"),
        ("2x hero damage", k => k.buy2xHeroDamage(), "ihtd.2xherodamage"),
        ("2x rarer heroes", k => k.buy2xRarerHeroes(), "ihtd.2xrarerheroes"),
        ("res 1", k => k.buyRes1(), "ihtd.res1"),
        ("res 2", k => k.buyRes2(), "ihtd.res2"),
        ("res 3", k => k.buyRes3(), "ihtd.res3"),
        ("res 4", k => k.buyRes4(), "ihtd.res4"),
        ("res 5", k => k.buyRes5(), "ihtd.res5"),
        ("res 6", k => k.buyRes6(), "ihtd.res6"),
        ("tournament boost", k => k.buyTournBoost(), "ihtd.tournboost"),
        ("starter pack", k => k.buyStarterPack(), "ihtd.starterpack"),
        ("pro pack", k => k.buyProPack(), "ihtd.propack"),
        ("epic pack", k => k.buyEpicPack(), "ihtd.epicpack"),
        ("offline perk", k => k.buyOfflinePerk(), "ihtd.offlineperk"),
        ("slayer bundle", k => k.buySlayerBundle(), "ihtd.slayerbundle"),
        ("progress bundle", k => k.buyProgressBundle(), "ihtd.progressbundle"),
        ("bounty keys 1", k => k.buyBountyKeys1(), "ihtd.bountykeys1"),
        ("bounty keys 2", k => k.buyBountyKeys2(), "ihtd.bountykeys2"),
        ("bounty keys 3", k => k.buyBountyKeys3(), "ihtd.bountykeys3"),
    };

    /// <summary>Opens the main menu on its leaderboards tab.</summary>
    static LeaderboardsPanel openLeaderboards()
    {
        UIManager ui = UIManager.Instance;
        ui.openMainMenu();
        ui.clickedMenuHeaderButton(ui.mainMenuButtons[4]);
        return ui.mainMenuPanels[4].GetComponent<LeaderboardsPanel>();
    }

    /// <summary>Clicks the tournament button and waits until the rankings are drawn.</summary>
    static TournamentPanel openTournament()
    {
        // A first click may still be loading the board. The wait gives it up to 2 s to show the
        // rankings, and the loading panel must be hidden by then.
        UIManager.Instance.clickedTournButton();
        Assert.True(UIManager.Instance.tournPanel.activeSelf);
        TournamentPanel panel = tournPanel;
        TestGame.RunUntil(() => panel.rankLeaderboardsPanel.activeSelf, 2f);
        Assert.False(panel.rankLoadingPanel.activeSelf);
        return panel;
    }

    // ---------------------------------------------------------------- tournament

    [Fact]
    public void TournamentRankingsShowTheBracketBoardWithThePlayerHighlighted()
    {
        // The player is in bracket 9 with status 2. Only the bracket 9 rivals may appear, and the
        // bracket 8 rival with a higher score must not.
        DateTime today = DateTime.UtcNow.Date;
        startWithTournamentOn(today);
        joined(today, 9, 2);
        GameManager.Instance.iapTournBoost = true;
        // Scores are shown divided by 100000: 4200000 as "42", 3100000 as "31", the player's
        // 2500000 as "25" and 900000 as "9".
        addRivals("Tourn B9", "Rival", 4200000, 3100000, 900000);
        addRivals("Tourn B8", "Other bracket", 9900000);
        setOwnStatistic("Tourn B9", 2500000);

        // Opened again while the board is still loading, the panel waits for it.
        UIManager.Instance.clickedTournButton();
        // This second click, made inside openTournament, comes while the first is still loading.
        // The board must still be drawn once, in score order.
        TournamentPanel panel = openTournament();
        Assert.Equal("Highest Wave", panel.tournTypeText.text);
        string[] names = panel.listCells.Take(4).Select(c => c.nameText.text).ToArray();
        Assert.Equal(new[] { "Rival 1", "Rival 2", "Player", "Rival 3" }, names);
        Assert.Equal(new[] { "42", "31", "25", "9" }, panel.listCells.Take(4).Select(c => c.scoreText.text).ToArray());
        // The board has four entries, so the fifth cell is blank.
        Assert.Equal("", panel.listCells[4].nameText.text);
        Assert.True(panel.highlightCellTop25.activeSelf);
        // The highlight moves onto the player's row, the third cell.
        Assert.Equal(panel.listCells[2].transform.localPosition, panel.highlightCellTop25.transform.localPosition);

        // The rewards tab shows bracket 9 and marks the payout row of 3rd place.
        panel.clickedRewardsButton();
        Assert.True(panel.rewardsPanel.activeSelf);
        Assert.False(panel.rankPanel.activeSelf);
        Assert.Equal("Bracket 9", panel.rewBracketTitleText.text);
        // The player is 3rd, which falls in the "3 - 4" payout row. The selection background sits
        // at y 40 on that row, and its common amount is 13, the same as the payout table below.
        Assert.Equal("3 - 4", panel.rewPlaceText3.text);
        Assert.True(panel.rewardsSelectedBg.activeSelf);
        Assert.Equal(40f, panel.rewardsSelectedBg.transform.localPosition.y);
        Assert.Equal("13", panel.rewCommonAmt3.text);

        panel.clickedRankingsButton();
        Assert.True(panel.rankPanel.activeSelf);
        Assert.False(panel.rewardsPanel.activeSelf);
    }

    [Fact]
    public void TournamentButtonOpensWhatTheStatusOffers()
    {
        startWithTournamentOn(DateTime.UtcNow.Date);
        GameManager gm = GameManager.Instance;
        UIManager ui = UIManager.Instance;
        TournamentPanel panel = tournPanel;

        // With status 0 the button opens neither the tournament panel nor the not-available panel.
        gm.tournStatus = 0;
        ui.clickedTournButton();
        Assert.False(ui.tournPanel.activeSelf || ui.tournNaPanel.activeSelf);

        // Joining is offered past wave 10 only.
        gm.tournStatus = 1;
        // Wave 10 shows the "not high enough" button and wave 11 shows join, so the rule is a wave
        // strictly above 10.
        gm.onWaveNum = 10;
        ui.clickedTournButton();
        Assert.True(ui.tournPanel.activeSelf);
        Assert.True(panel.notHighEnoughWaveButton.activeSelf);
        Assert.False(panel.joinButton.activeSelf);
        gm.onWaveNum = 11;
        ui.clickedTournButton();
        Assert.True(panel.joinButton.activeSelf);
        Assert.False(panel.notHighEnoughWaveButton.activeSelf);

        // During the tournament the boost is offered until bought; then the claim button waits, disabled.
        gm.tournStatus = 2;
        ui.clickedTournButton();
        Assert.True(panel.iapBoostButton.activeSelf);
        Assert.False(panel.joinButton.activeSelf || panel.claimButton.gameObject.activeSelf);
        // With the boost bought, the claim button shows during the tournament but stays disabled
        // until status 3.
        gm.iapTournBoost = true;
        ui.clickedTournButton();
        Assert.False(panel.iapBoostButton.activeSelf);
        Assert.True(panel.claimButton.gameObject.activeSelf);
        Assert.False(panel.claimButton.enabled);

        gm.tournStatus = 3;
        ui.clickedTournButton();
        Assert.True(panel.claimButton.enabled);
        Assert.True(panel.claimButtonNotif.activeSelf);

        // No tournament: the countdown runs to midnight before the next Sunday or Wednesday.
        gm.tournStatus = 4;
        ui.clickedTournButton();
        Assert.False(ui.tournPanel.activeSelf);
        Assert.True(ui.tournNaPanel.activeSelf && ui.tournNaConnectedPanel.activeSelf);
        // Expected countdown: from tomorrow onward, find the first Sunday or Wednesday and count
        // to its midnight in whole seconds. For example, Monday 15:30 gives Wednesday 00:00, which
        // reads "1d 8h 30m". On a Sunday the search starts on Monday, so it finds Wednesday.
        DateTime next = gm.currTime.Date.AddDays(1);
        while (next.DayOfWeek != DayOfWeek.Sunday && next.DayOfWeek != DayOfWeek.Wednesday) { next = next.AddDays(1); }
        TimeSpan left = TimeSpan.FromSeconds((int)(next - gm.currTime).TotalSeconds);
        Assert.Equal(left.Days + "d " + left.Hours + "h " + left.Minutes + "m", ui.tournNaTimeText.text);

        // The server goes away: the next time check shows the not-connected panel.
        System.IO.File.WriteAllText(PlayFab.PlayFabStore.FilePath, "down");
        gm.checkTimes();
        TestGame.Run(1f);
        ui.clickedTournButton();
        Assert.True(ui.tournNaPanel.activeSelf && ui.tournNaNotConnectedPanel.activeSelf);
        Assert.False(ui.tournNaConnectedPanel.activeSelf);
    }

    [Fact]
    public void JoiningRestartsTheRunInTheBracketAndPutsThePlayerOnItsBoard()
    {
        DateTime today = DateTime.UtcNow.Date;
        startWithTournamentOn(today);
        GameManager gm = GameManager.Instance;
        // A highest wave of 300 lies between 251 and 500, which the bracket test below maps to
        // bracket 9.
        gm.tournStatus = 1;   // as the time check shows it on a tournament day before joining
        gm.onWaveNum = 40;
        gm.statHighestWave = 300;
        addRivals("Tourn B9", "Rival", 4200000);

        TournamentPanel panel = openTournament();
        panel.clickedJoinButton();
        Assert.True(panel.joinConfirmPanel.activeSelf);
        // Confirming must close both panels and store bracket 9, today's date, a zero score and an
        // unclaimed reward.
        panel.clickedJoinConfirmButton();
        Assert.False(UIManager.Instance.tournPanel.activeSelf || panel.joinConfirmPanel.activeSelf);
        Assert.Equal(9, gm.tournBracket);
        Assert.Equal(today.ToString(), gm.tournLastDate);
        Assert.Equal(0, gm.tournScore);
        Assert.False(gm.tournClaimedReward);

        // The run restarts and reaches wave 1 within 6 s. The player's bracket statistic on the
        // server is then reset to 0, even though the rival list already existed.
        TestGame.RunUntil(() => gm.onWaveNum == 1, 6f);
        JsonNode me = TestGame.Store()["Accounts"].AsArray().First(a => (string)a["PlayFabId"] == LoginManager.Instance.playFabID);
        Assert.Equal(0, (int)me["Statistics"]["Tourn B9"]);
    }

    [Fact]
    public void BoostIsBoughtThroughKongregateAndDoublesDamageInTheTournament()
    {
        DateTime today = DateTime.UtcNow.Date;
        startWithTournamentOn(today);
        joined(today, 9, 2);
        TournamentPanel panel = openTournament();
        Tower tower = TowerManager.Instance.listTowers[0];
        // Baseline hero damage read with the same getDps arguments as after the boost, so the two
        // can be compared as exactly 2x.
        double dps = tower.getDps(true, false, false);

        panel.clickedIapBoostButton();
        Assert.True(UIManager.Instance.tournBoostPanel.activeSelf);
        Assert.True(UIManager.Instance.tournBoostBuyButtonKong.activeSelf);
        // AnswerPaid is still off, so this first attempt must show the failed panel and leave the
        // boost unowned.
        IapManagerKong.Instance.buyTournBoost();
        TestGame.Run(0.1f);
        Assert.True(UIManager.Instance.iapFailed.activeSelf);
        Assert.False(GameManager.Instance.iapTournBoost);

        Kongregate.KongregatePage.AnswerPaid = true;
        // Once paid, the boost closes its panel. The tournament panel swaps the boost button for
        // the claim button without being reopened.
        IapManagerKong.Instance.buyTournBoost();
        TestGame.Run(0.1f);
        Assert.True(UIManager.Instance.iapSuccessful.activeSelf);
        Assert.True(GameManager.Instance.iapTournBoost);
        Assert.False(UIManager.Instance.tournBoostPanel.activeSelf);
        Assert.False(panel.iapBoostButton.activeSelf);
        Assert.True(panel.claimButton.gameObject.activeSelf);
        Assert.Equal(2 * dps, tower.getDps(true, false, false));
    }

    [Fact]
    public void ClaimShowsTheRewardsOnceAndExitClosesThem()
    {
        // The tournament was yesterday, so its status is 3 and the reward can be claimed.
        DateTime day = DateTime.UtcNow.Date.AddDays(-1);
        startWithTournamentOn(day);
        joined(day, 9, 3);   // as the time check shows it the day after: claim
        addRivals("Tourn B9", "Rival", 4200000);
        setOwnStatistic("Tourn B9", 2500000);
        int levels = TestGame.CardLevels();

        TournamentPanel panel = openTournament();
        panel.clickedClaimButton();
        TournRewardsPanel rewards = panel.tournRewardsPanel;
        Assert.True(rewards.gameObject.activeSelf);
        Assert.False(UIManager.Instance.tournPanel.activeSelf);
        // The player's 2500000 is below the one rival's 4200000, so the place is 2.
        Assert.Equal("2", rewards.placeText.text);
        Assert.Equal("9", rewards.bracketText.text);
        // The card total comes from the rewards panel's own counts. Levels must rise by that
        // total, and there must be one cell per card.
        int cards = rewards.commonNum + rewards.uncommonNum + rewards.rareNum + rewards.ultraNum + rewards.legendaryNum;
        Assert.Equal(levels + cards, TestGame.CardLevels());
        Assert.Equal(cards, rewards.cellsParent.childCount);
        // The claim is in the saved game at once, before the panel is exited.
        Assert.True((bool)savedGame()["tournClaimedReward"]);

        rewards.clickedExitButton();
        // Exiting and running 1 s must close the panel and destroy every card cell. The time check
        // then sets status 4.
        TestGame.Run(1f);
        Assert.False(rewards.gameObject.activeSelf);
        Assert.Equal(0, rewards.cellsParent.childCount);
        Assert.Empty(rewards.listCells);

        // The time check now shows the tournament over: the button no longer offers a claim.
        Assert.Equal(4, GameManager.Instance.tournStatus);
        UIManager.Instance.clickedTournButton();
        Assert.False(UIManager.Instance.tournPanel.activeSelf);
        // A second click grants nothing: card levels stay where the first claim left them.
        Assert.Equal(levels + cards, TestGame.CardLevels());
    }

    [Fact]
    public void BracketFollowsTheHighestWaveUntilThePlayerJoins()
    {
        DateTime today = DateTime.UtcNow.Date;
        startWithTournamentOn(today);
        GameManager gm = GameManager.Instance;
        gm.tournStatus = 1;
        gm.onWaveNum = 40;
        // Each bracket holds one leader with 100 points, so the first row of the board shows which
        // bracket was queried.
        for (int b = 1; b <= 12; b++) { addRivals("Tourn B" + b, "Leader B" + b, 100); }

        // The highest wave that still falls in each bracket, and the wave after it.
        int[] tops = { 60, 150, 250, 500, 750, 1000, 1500, 2500, 4000, 7500, 10000 };
        for (int i = 0; i < tops.Length; i++)
        {
            foreach (int wave in new[] { tops[i], tops[i] + 1 })
            {
                // A wave equal to a top maps to 12 - i, and the wave after it to 11 - i. For
                // example, 60 gives bracket 12 and 61 gives 11, while 10000 gives 2 and 10001
                // gives 1.
                int bracket = wave == tops[i] ? 12 - i : 11 - i;
                gm.statHighestWave = wave;
                UIManager.Instance.updateTournLeaderboardTimer = 30f;   // the last query was 30 s ago
                TournamentPanel panel = openTournament();
                Assert.Equal("Leader B" + bracket, panel.listCells[0].nameText.text);
                panel.clickedRewardsButton();
                Assert.Equal("Bracket " + bracket, panel.rewBracketTitleText.text);
            }
        }

        // Once joined, the bracket stored at joining holds whatever the highest wave.
        joined(today, 3, 2);
        gm.statHighestWave = 50;
        UIManager.Instance.updateTournLeaderboardTimer = 30f;
        Assert.Equal("Leader B3", openTournament().listCells[0].nameText.text);
    }

    [Fact]
    public void ClaimedCardsFollowThePlaceInTheBracket()
    {
        DateTime day = DateTime.UtcNow.Date.AddDays(-1);
        startWithTournamentOn(day);
        // 39 rivals with 1,000 to 39,000 points; a score of (40 - place) * 1000 + 500 takes that place.
        addRivals("Tourn B9", "Rival", Enumerable.Range(1, 39).Select(i => i * 1000).ToArray());
        // Bracket 2 gets its own 39 rivals so that place 16 can be reached there with the same
        // formula.
        addRivals("Tourn B2", "Top", Enumerable.Range(1, 39).Select(i => i * 1000).ToArray());

        // bracket, place -> common, uncommon, rare, ultra, legendary (the Kongregate payout rows)
        var table = new (int bracket, int place, int[] cards)[]
        {
            (9, 1, new[] { 18, 8, 4, 2, 1 }),
            (9, 3, new[] { 13, 7, 3, 1, 0 }),     // row "3 - 4"
            (9, 12, new[] { 10, 5, 2, 1, 0 }),    // row "11 - 15"
            (9, 40, new[] { 7, 2, 0, 0, 0 }),     // row "36+", the player found around their place
            (2, 16, new[] { 15, 10, 8, 5, 1 }),   // row "16+"
        };
        foreach (var row in table)
        {
            // Each row resets the save to an unclaimed bracket with status 3. The previous claim's
            // flag and bracket do not carry over.
            joined(day, row.bracket, 3);
            setOwnStatistic("Tourn B" + row.bracket, (40 - row.place) * 1000 + 500);
            UIManager.Instance.updateTournLeaderboardTimer = 30f;
            TournamentPanel panel = openTournament();
            panel.clickedClaimButton();
            TournRewardsPanel rewards = panel.tournRewardsPanel;
            Assert.Equal(row.place.ToString(), rewards.placeText.text);
            int[] shown = { rewards.commonNum, rewards.uncommonNum, rewards.rareNum, rewards.ultraNum, rewards.legendaryNum };
            Assert.Equal(row.cards, shown);
            Assert.Equal(row.cards[0].ToString(), rewards.commonText.text);
            // Exiting and running 0.5 s clears the rewards panel before the next row opens the
            // tournament again.
            rewards.clickedExitButton();
            TestGame.Run(0.5f);
        }

        // The request around the player fails: the rows already fetched are shown, and the claim,
        // with no place found, pays the last row, not the place of the claim before.
        joined(day, 9, 3);
        // A score of 500 would be 40th. Outage from the second frame on, after one frame has run,
        // lets the top rows arrive while the request around the player fails.
        setOwnStatistic("Tourn B9", 500);
        UIManager.Instance.updateTournLeaderboardTimer = 30f;
        UIManager.Instance.clickedTournButton();
        Engine.Frame();
        TestGame.ServerDownForAFrame();
        TestGame.RunUntil(() => tournPanel.rankLeaderboardsPanel.activeSelf, 2f);
        // Rival 39 holds the highest score, 39000, so it heads the rows that were fetched.
        Assert.Equal("Rival 39", tournPanel.listCells[0].nameText.text);
        tournPanel.clickedClaimButton();
        TournRewardsPanel last = tournPanel.tournRewardsPanel;
        // With no place found, the claim pays the same cards as the "36+" row: 7, 2, 0, 0, 0.
        Assert.Equal(new[] { 7, 2, 0, 0, 0 }, new[] { last.commonNum, last.uncommonNum, last.rareNum, last.ultraNum, last.legendaryNum });
    }

    // ---------------------------------------------------------------- leaderboards panel

    [Fact]
    public void LeaderboardsPanelShowsSixBoardsWithThePlayerHighlighted()
    {
        TestGame.StartPlaying();
        // The time check and the 1 s run set currTime, which the season countdown below reads.
        GameManager.Instance.checkTimes();
        TestGame.Run(1f);
        string[] boards = { "Highest Wave", "Total Waves", "Enemies Killed", "Challenge Map Kills", "Epic Boss Kills", "Orc Horde Kills" };
        for (int b = 0; b < boards.Length; b++)
        {
            // On each board the rival scores 5000 + b and the other scores 1, with the player's
            // 100 + b between them. So the player is always 2nd, whichever the board.
            addRivals(boards[b], "Best " + b, 5000 + b);
            addRivals(boards[b], "Last " + b, 1);
            setOwnStatistic(boards[b], 100 + b);
        }

        LeaderboardsPanel panel = openLeaderboards();
        TestGame.RunUntil(() => panel.leaderboardsPanel.activeSelf, 2f);
        Assert.False(panel.loadingPanel.activeSelf);
        DateTime now = GameManager.Instance.currTime;
        // The days left are counted from today's date to the month's last day. For example, the
        // 10th of a 30-day month reads "Ends in 20 days".
        Assert.Equal("Ends in " + (DateTime.DaysInMonth(now.Year, now.Month) - now.Day) + " days", panel.endSeasonText.text);

        for (int b = 0; b < boards.Length; b++)
        {
            panel.clickedButton(b);
            Assert.Equal(new[] { "Best " + b, "Player", "Last " + b }, panel.listCells.Take(3).Select(c => c.nameText.text));
            Assert.Equal(new[] { "1", "2", "3" }, panel.listCells.Take(3).Select(c => c.placeText.text));
            // Scores use the "n0" format on both sides, so the group separator follows the same
            // culture the game formats with.
            Assert.Equal(new[] { (5000 + b).ToString("n0"), (100 + b).ToString("n0"), "1" }, panel.listCells.Take(3).Select(c => c.scoreText.text));
            Assert.True(panel.highlightCellTop25.activeSelf);
            Assert.Equal(panel.listCells[1].transform.localPosition, panel.highlightCellTop25.transform.localPosition);
        }
        // The last board clicked, orc horde at index 5, is drawn green and the others white.
        Assert.Equal(UIManager.colorGreen, panel.buttonOrcHordeText.color);
        Assert.Equal(UIManager.colorWhite, panel.buttonHighestWaveText.color);
    }

    [Fact]
    public void LeaderboardsPanelShowsNotConnectedWhenTheServerIsGone()
    {
        TestGame.StartPlaying();
        // With the store unreadable before the time check, the leaderboards tab shows only the
        // not-connected panel.
        System.IO.File.WriteAllText(PlayFab.PlayFabStore.FilePath, "down");
        GameManager.Instance.checkTimes();
        TestGame.Run(1f);
        LeaderboardsPanel panel = openLeaderboards();
        Assert.True(panel.notConnectedPanel.activeSelf);
        Assert.False(panel.leaderboardsPanel.activeSelf || panel.loadingPanel.activeSelf);
    }

    [Fact]
    public void LeaderboardsTabClickedWhileLoadingWaitsForTheBoardsAndShowsOnlyTheirRows()
    {
        TestGame.StartPlaying();
        GameManager.Instance.checkTimes();
        TestGame.Run(1f);
        // Only Highest Wave has rivals. Total Waves holds the player alone with 7.
        addRivals("Highest Wave", "Rival", 300, 200, 100);
        setOwnStatistic("Highest Wave", 50);
        setOwnStatistic("Total Waves", 7);

        LeaderboardsPanel panel = openLeaderboards();
        // Clicking tab 1 while the boards are loading shows the loading panel. Tab 1 is drawn once
        // they arrive.
        panel.clickedButton(1);
        Assert.True(panel.loadingPanel.activeSelf);
        TestGame.RunUntil(() => panel.leaderboardsPanel.activeSelf, 2f);
        Assert.Equal(new[] { "Player", "" }, panel.listCells.Take(2).Select(c => c.nameText.text));

        panel.clickedButton(0);
        Assert.Equal(new[] { "Rival 1", "Rival 2", "Rival 3", "Player" }, panel.listCells.Take(4).Select(c => c.nameText.text));
        panel.clickedButton(1);
        // Going back to tab 1 after tab 0 must clear the rows tab 0 filled. Names and scores
        // beyond the player are blank.
        Assert.Equal(new[] { "Player", "", "", "" }, panel.listCells.Take(4).Select(c => c.nameText.text));
        Assert.Equal("", panel.listCells[3].scoreText.text);
    }

    [Fact]
    public void LeaderboardsPanelShowsNotConnectedWhenARequestFailsUntilTheNextFetch()
    {
        TestGame.StartPlaying();
        GameManager.Instance.checkTimes();
        TestGame.Run(1f);

        // The six first requests fail; a tab click within the minute still says so.
        LeaderboardsPanel panel = openLeaderboards();
        // The outage covers the frame of the first requests, so all of them fail. The tab clicked
        // within the same minute shows not connected instead of loading.
        TestGame.ServerDownForAFrame();
        panel.clickedButton(1);
        Assert.True(panel.notConnectedPanel.activeSelf);
        Assert.False(panel.loadingPanel.activeSelf);

        // A minute on, the tab fetches again: the first requests answer and the follow-ups fail.
        TestGame.Run(60f);
        panel.clickedButton(1);
        Assert.True(panel.loadingPanel.activeSelf);
        Engine.Frame();
        TestGame.ServerDownForAFrame();
        Assert.True(panel.notConnectedPanel.activeSelf);
        Assert.False(panel.loadingPanel.activeSelf);

        // Another minute with the server up lets the fetch finish. No rivals were added, so the
        // player is first on board 0.
        TestGame.Run(60f);
        panel.clickedButton(0);
        TestGame.RunUntil(() => panel.leaderboardsPanel.activeSelf, 2f);
        Assert.Equal("Player", panel.listCells[0].nameText.text);
    }

    // ---------------------------------------------------------------- Kongregate purchases

    [Fact]
    public void UnpaidPurchaseShowsTheFailedPanelAndGrantsNothing()
    {
        TestGame.StartPlaying();
        openStore();
        UIManager ui = UIManager.Instance;
        Dictionary<string, string> before = purchaseState();
        // Each unpaid buy must show the purchasing panel at once and record its item id as unpaid.
        // After 0.1 s the failed panel replaces it, and exiting the failed panel readies the next
        // buy.
        foreach (var p in purchases)
        {
            p.buy(IapManagerKong.Instance);
            Assert.True(ui.iapPurchasing.activeSelf, p.name);
            Assert.Equal((p.item, false), Kongregate.KongregatePage.Purchases.Last());
            TestGame.Run(0.1f);
            Assert.True(ui.iapFailed.activeSelf, p.name);
            Assert.False(ui.iapPurchasing.activeSelf || ui.iapSuccessful.activeSelf, p.name);
            ui.clickedExitButton(ui.iapFailed);
        }
        // Exactly one request per purchase reached the page, and the purchase state matches its
        // snapshot from before the loop.
        Assert.Equal(purchases.Length, Kongregate.KongregatePage.Purchases.Count);
        Assert.Equal(before, purchaseState());
    }

    [Fact]
    public void GuestIsShownTheRegistrationBoxAndSignedInPlayerTheKredsDialog()
    {
        TestGame.StartPlaying();
        // A signed-in player asks for kreds through the page's purchase dialog, with "offers" as
        // its first argument.
        IapManagerKong.Instance.getKongKreds();
        Assert.Equal(("kongregate.mtx.showKredPurchaseDialog", "offers"), (Kongregate.KongregatePage.Calls.Last().Function, (string)Kongregate.KongregatePage.Calls.Last().Args[0]));

        LoginManager.Instance.PlayerLoggedIntoKongregate = false;   // as a guest's session has it
        Kongregate.KongregatePage.Events.Clear();
        Kongregate.KongregatePage.Calls.Clear();
        // As a guest, the kreds request and every buy each show the registration box, which gives
        // purchases.Length + 1 events. No purchase or page call is made and the purchasing panel
        // stays hidden.
        IapManagerKong.Instance.getKongKreds();
        foreach (var p in purchases) { p.buy(IapManagerKong.Instance); }
        TestGame.Run(0.1f);
        Assert.Equal(purchases.Length + 1, Kongregate.KongregatePage.Events.Count(e => e.StartsWith("showRegistrationBox")));
        Assert.Empty(Kongregate.KongregatePage.Purchases);
        Assert.Empty(Kongregate.KongregatePage.Calls);
        Assert.False(UIManager.Instance.iapPurchasing.activeSelf);
    }

    [Fact]
    public void PaidPurchaseGrantsItsGoodsSavesAndUpdatesThePanels()
    {
        // ui is set by the first row, which starts a new game, so the open actions that use it
        // always run after it is set.
        UIManager ui = null;
        Action store = () => openStore();
        // In order, in one game (a new game where marked): the buy, what the player opened to buy
        // it, then the change: field+amount, field=value, hero:name (a pack hero unlocked),
        // cover:name (an IapPanel cover shown), hidden:/shown:name (a UIManager object).
        var table = new (bool newGame, string name, Action open, string changes)[]
        {
            (true, "res 2", store, "resGold+20000 resBps+200 resGems+200 resOrbs+200 statMoneySpent+5 leadMoneyDaily+5"),
            (false, "res 3", store, "resGold+50000 resBps+500 resGems+500 resOrbs+500 statMoneySpent+10 leadMoneyDaily+10"),
            (false, "res 4", store, "resGold+125000 resBps+1250 resGems+1250 resOrbs+1250 statMoneySpent+20 leadMoneyDaily+20"),
            (false, "res 5", store, "resGold+400000 resBps+4000 resGems+4000 resOrbs+4000 statMoneySpent+50 leadMoneyDaily+50"),
            (false, "res 6", store, "resGold+1000000 resBps+10000 resGems+10000 resOrbs+10000 statMoneySpent+100 leadMoneyDaily+100"),
            // From the ad offer, with the menu closed on the store tab and wave 600 reached since: the offer's size (gold x2).
            (false, "res 3", () => { ui.clickedExitButton(ui.mainMenu); GameManager.Instance.statHighestWave = 600; ui.clickedIapAdButton(); },
                "resGold+100000 resBps+500 resGems+500 resOrbs+500 statMoneySpent+10 leadMoneyDaily+10"),
            // The packs' heroes complete their collections when every other hero of the rarity is at tier 1.
            (false, "starter pack", () => { atTier1(TowerManager.Instance.ultrarareTowers, TowerManager.Instance.ranger); ui.clickedPackButton(0); },
                "heroColl4+1 statHeroCollections+1 iapStarterPack=True resGold+5000 resBps+150 resGems+150 statMoneySpent+8 leadMoneyDaily+8 hero:ranger hero:assassin statHeroesUnlocked+2 hidden:packPanelMain hidden:packStarterButton"),
            (false, "pro pack", () => { atTier1(TowerManager.Instance.mythicTowers, TowerManager.Instance.necromancer); ui.clickedPackButton(1); },
                "heroColl6+1 statHeroCollections+1 iapProPack=True resGold+30000 resBps+500 resGems+500 statMoneySpent+20 leadMoneyDaily+20 hero:necromancer hero:warden statHeroesUnlocked+2 hidden:packPanelMain hidden:packProButton"),
            (false, "epic pack", () => ui.clickedPackButton(2), "iapEpicPack=True resGold+100000 resBps+1000 resGems+1000 statMoneySpent+35 leadMoneyDaily+35 hero:godOfPrecision hero:godOfWar statHeroesUnlocked+2 hidden:packPanelMain hidden:packEpicButton"),
            (false, "offline perk", () => ui.doOfflineGold(6 * 3600), "iapOfflineGold=True statMoneySpent+5 leadMoneyDaily+5 hidden:offGoldNoIap shown:offGoldYesIap"),
            (false, "2x gold drop", store, "iap2xGoldDrop=True resGems+100 statMoneySpent+10 leadMoneyDaily+10 cover:goldDropCoverKong cover:slayerBundleCoverKong"),
            (false, "2x hero damage", store, "iap2xHeroDamage=True resGems+100 statMoneySpent+10 leadMoneyDaily+10 cover:heroDamageCoverKong"),
            (false, "2x rarer heroes", store, "iap2xRarerHeroes=True resGems+200 statMoneySpent+15 leadMoneyDaily+15 cover:rarerHeroesCoverKong cover:progressBundleCoverKong"),
            (false, "2x game speed", store, "iap2xGameSpeed=True settings2xSpeed=2 statMoneySpent+10 leadMoneyDaily+10 cover:gameSpeedCoverKong cover:gameSpeedTempCoverKong"),
            (true, "slayer bundle", store, "iapSlayerBundle=True iap2xHeroDamage=True iap2xGoldDrop=True resGems+250 statMoneySpent+18 leadMoneyDaily+18 cover:slayerBundleCoverKong cover:heroDamageCoverKong cover:goldDropCoverKong"),
            (false, "progress bundle", store, "iapProgressBundle=True iap2xGameSpeed=True settings2xSpeed=2 iap2xRarerHeroes=True resGems+250 statMoneySpent+22 leadMoneyDaily+22 cover:progressBundleCoverKong cover:gameSpeedCoverKong cover:rarerHeroesCoverKong"),
        };
        // The pack hero must start locked. Every other hero of its rarity is unlocked at tier 1,
        // so unlocking the pack hero completes the collection.
        void atTier1(List<Tower> rarity, Tower packHero)
        {
            Assert.False(packHero.isUnlocked);
            foreach (Tower t in rarity.Where(t => t != packHero)) { t.isUnlocked = true; t.tierLevel = 1; }
        }
        foreach (var row in table)
        {
            // A new game is started only on marked rows. The slayer bundle row starts one so that
            // the bundle is bought without its two parts already owned.
            if (row.newGame)
            {
                TestGame.StartPlaying();
                ui = UIManager.Instance;
                Kongregate.KongregatePage.AnswerPaid = true;
            }
            // The open action runs before the before snapshot, so whatever opening a panel changes
            // is not counted as part of the purchase.
            row.open();
            Dictionary<string, string> before = purchaseState();
            purchases.First(p => p.name == row.name).buy(IapManagerKong.Instance);
            TestGame.Run(0.1f);
            Assert.True(ui.iapSuccessful.activeSelf, row.name);
            Assert.False(ui.iapPurchasing.activeSelf || ui.iapFailed.activeSelf, row.name);

            Dictionary<string, string> after = purchaseState();
            var expected = new Dictionary<string, string>();
            foreach (string change in row.changes.Split(' '))
            {
                string[] part = change.Split(':');
                // A hero change expects the tower unlocked at tier 1 with whatever currTierAmt it
                // now has. The prefixed forms are tested before part.Length == 2, since "hero:x"
                // and "cover:x" also split into two parts.
                if (part[0] == "hero")
                {
                    int i = TowerManager.Instance.listTowers.IndexOf((Tower)typeof(TowerManager).GetField(part[1]).GetValue(TowerManager.Instance));
                    expected["tower" + i] = "True tier 1 amt " + TowerManager.Instance.listTowers[i].currTierAmt;
                }
                else if (part[0] == "cover") { Assert.True(((GameObject)typeof(IapPanel).GetField(part[1]).GetValue(IapManagerKong.Instance.iapPanel)).activeSelf, change); }
                else if (part.Length == 2) { Assert.Equal(part[0] == "shown", ((GameObject)typeof(UIManager).GetField(part[1]).GetValue(ui)).activeSelf); }
                else if (change.Contains('+'))
                {
                    string[] add = change.Split('+');
                    // A "+" change adds to the before value. For example, resGold at 1000 with
                    // +20000 is expected as "21000". Only int fields may use this form, or
                    // int.Parse throws.
                    expected[add[0]] = (int.Parse(before[add[0]]) + int.Parse(add[1])).ToString();
                }
                else { expected[change.Split('=')[0]] = change.Split('=')[1]; }
            }
            // Only entries that changed are compared. Any field that changed without being listed
            // fails, and so does a listed field that did not change.
            Assert.Equal(expected, after.Where(kv => before[kv.Key] != kv.Value).ToDictionary(kv => kv.Key, kv => kv.Value));

            JsonNode saved = savedGame();
            foreach (string key in expected.Keys.Where(k => !k.StartsWith("tower")))
            {
                // Each changed GameManager field must be in the save with the same value. The
                // JSON's lowercase true is mapped to the snapshot's "True".
                Assert.Equal(after[key], saved[key].ToString().Replace("true", "True"));
            }
        }
    }

    [Fact]
    public void StoreShowsPackSizesTempSpeedCostAndOwnedCovers()
    {
        TestGame.StartPlaying();
        GameManager gm = GameManager.Instance;
        UIManager ui = UIManager.Instance;
        // At wave 10 the gold packs read 20000 up to 1000000 and the first gem pack 200. The
        // temporary speed costs 150 BPs and 150 gems.
        gm.statHighestWave = 10;
        gm.resBps = 100;
        gm.resGems = 1000;
        IapPanel store = openStore();
        TestGame.Run(0.1f);
        Assert.True(store.contentKong.activeSelf);
        Assert.False(store.contentMobile.activeSelf);
        Assert.Equal(new[] { 20000, 50000, 125000, 400000, 1000000 }.Select(n => "+" + n.ToString("n0")),
            new[] { store.resGoldKong1, store.resGoldKong2, store.resGoldKong3, store.resGoldKong4, store.resGoldKong5 }.Select(t => t.text));
        Assert.Equal("+" + 200.ToString("n0"), store.resGemsKong1.text);
        Assert.True(store.gameSpeedLock.activeSelf);   // 2x speed is sold from wave 25
        Assert.Equal("150\n150", store.gameSpeedTempCostText.text);
        // The button is disabled because 100 BPs are below the 150 cost, even though 1000 gems
        // cover it.
        Assert.False(store.gameSpeedTempButton.enabled);   // 100 BPs do not cover 150
        Assert.False(store.goldDropCoverKong.activeSelf || store.slayerBundleCoverKong.activeSelf);

        // An owner of 2x gold drop past wave 1000: gold x8, gems and orbs x2, the drop and its bundle covered.
        gm.iap2xGoldDrop = true;
        gm.statHighestWave = 1000;
        gm.resBps = 300;
        // Switching to another tab and back redraws the store with the new wave and ownership.
        ui.clickedMenuHeaderButton(ui.mainMenuButtons[0]);
        ui.clickedMenuHeaderButton(ui.mainMenuButtons[5]);
        // At wave 1000 with 2x gold drop owned, the gold is 20000 * 8 = 160000 and 1000000 * 8 =
        // 8000000. Gems, BPs and orbs are 200 * 2 = 400.
        Assert.Equal("+" + 160000.ToString("n0"), store.resGoldKong1.text);
        Assert.Equal("+" + 8000000.ToString("n0"), store.resGoldKong5.text);
        Assert.Equal("+" + 400.ToString("n0"), store.resGemsKong1.text);
        Assert.Equal("+" + 400.ToString("n0"), store.resBpsKong1.text);
        Assert.Equal("+" + 400.ToString("n0"), store.resOrbsKong1.text);
        Assert.True(store.goldDropCoverKong.activeSelf && store.slayerBundleCoverKong.activeSelf);
        Assert.False(store.heroDamageCoverKong.activeSelf || store.progressBundleCoverKong.activeSelf || store.gameSpeedLock.activeSelf);
        // At wave 1000 the temporary speed costs 300 of each, which the 300 BPs and 1000 gems now
        // cover.
        Assert.Equal("300\n300", store.gameSpeedTempCostText.text);
        Assert.True(store.gameSpeedTempButton.enabled);

        // The ad offer sells the second pack at the same size.
        ui.clickedIapAdButton();
        AdIapPanel offer = ui.iapAdPanel.GetComponent<AdIapPanel>();
        // The ad offer's second pack uses the store's second sizes under the same multipliers:
        // 50000 * 8 = 400000 gold and 500 * 2 = 1000 gems.
        Assert.Equal("+" + 400000.ToString("n0"), offer.resGoldKong2.text);
        Assert.Equal("+" + 1000.ToString("n0"), offer.resGemsKong2.text);
        Assert.True(offer.slayerBundleCoverKong.activeSelf);
        Assert.False(offer.progressBundleCoverKong.activeSelf);
    }

    [Fact]
    public void TempSpeedIsPaidInBpsAndGemsForFourHoursOfDoubleSpeed()
    {
        TestGame.StartPlaying();
        GameManager gm = GameManager.Instance;
        // At wave 150 the cost is 200 of each, which 250 BPs and 260 gems cover.
        gm.statHighestWave = 150;
        gm.resBps = 250;
        gm.resGems = 260;
        IapPanel store = openStore();
        Assert.Equal("200\n200", store.gameSpeedTempCostText.text);
        Assert.True(store.gameSpeedTempButton.enabled);

        store.buyTempSpeed();
        // Both currencies are paid, 250 - 200 = 50 BPs and 260 - 200 = 60 gems, and the speed
        // becomes 2.
        Assert.Equal(50, gm.resBps);
        Assert.Equal(60, gm.resGems);
        Assert.Equal(2f, gm.settings2xSpeed);
        Assert.True(store.gameSpeedTempTimerKong.activeSelf);
        Assert.Equal("Active\n4h 0m", store.gameSpeedTempTimeText.text);
        TestGame.Run(1f);
        // 14400 s is the four hours shown. One second of play brings the timer to 14399.
        Assert.Equal(14400 - 1, gm.iap2xSpeedTemp);

        // At the end of the four hours the double speed stops.
        gm.iap2xSpeedTemp = 1;
        TestGame.Run(1f);
        Assert.Equal(0, gm.iap2xSpeedTemp);
        Assert.True(gm.settings2xSpeed < 2f);
    }

    [Fact]
    public void PackAndAdOfferButtonsOpenTheirPanels()
    {
        TestGame.StartPlaying();
        UIManager ui = UIManager.Instance;
        // With one hour played, the expected remaining times are 2h, 7h and 23h for the starter,
        // pro and epic packs.
        GameManager.Instance.statTimePlayed = 3600;
        var packs = new[] { (ui.packPanelStarter, ui.packStarterTimeText, "2h 0m"), (ui.packPanelPro, ui.packProTimeText, "7h 0m"), (ui.packPanelEpic, ui.packEpicTimeText, "23h 0m") };
        for (int i = 0; i < packs.Length; i++)
        {
            ui.clickedPackButton(i);
            Assert.True(ui.packPanelMain.activeSelf);
            // Each pack button shows its own panel inside the pack panel and hides the other two.
            Assert.Equal(new[] { i == 0, i == 1, i == 2 }, packs.Select(p => p.Item1.activeSelf));
            Assert.Equal("Only <color=blue>" + packs[i].Item3 + "</color> remaining", packs[i].Item2.text);
        }
        Assert.True(ui.packStarterKongButton.activeSelf && ui.packProKongButton.activeSelf && ui.packEpicKongButton.activeSelf);

        ui.iapAdButton.SetActive(true);
        ui.clickedIapAdButton();
        // The ad button hides itself and opens the Kongregate variant of the offer panel, not the
        // mobile one.
        Assert.False(ui.iapAdButton.activeSelf);
        Assert.True(ui.iapAdPanel.activeSelf && ui.iapAdPanelKong.activeSelf);
        Assert.False(ui.iapAdPanelMobile.activeSelf);

        // The store button closes the offer and opens the main menu on the store tab, index 5,
        // with every other tab hidden.
        ui.clickedIapAdStoreButton();
        Assert.False(ui.iapAdPanel.activeSelf);
        Assert.True(ui.mainMenu.activeSelf);
        Assert.Equal(new[] { false, false, false, false, false, true }, ui.mainMenuPanels.Select(p => p.activeSelf));
    }
}
