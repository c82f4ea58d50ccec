/*
 * Tests the features outside the fight (offline gold, ads, daily reward, missions, achievements,
 * artifacts, auras, bosses, challenge map and orc horde) by staging a saved state and then playing
 * it through the UI. Each test starts play, writes GameManager fields directly (record wave,
 * stored times as strings, currencies, levels), then calls the UIManager and panel click handlers
 * a player would press, steps time, and asserts both the currencies and which panels or buttons
 * are active. Time-gated features first go through serverTime, which calls checkTimes and waits
 * for currTime to change, so the stored times are compared against a fresh clock before any panel
 * is opened.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Offline gold, video ads, daily play, missions, achievements, artifacts, auras, epic
/// boss, bounty, challenge map and orc horde.</summary>
public class FeatureJobsTests
{
    /// <summary>
    /// Shortcuts to the singletons every test reads and writes.
    /// </summary>
    static GameManager gm { get { return GameManager.Instance; } }
    static UIManager ui { get { return UIManager.Instance; } }

    /// <summary>Asks the server for its time as the game does every 20 s, and waits for the answers.</summary>
    static void serverTime()
    {
        // currTime is kept so the wait can tell when the server's answer has arrived.
        DateTime before = gm.currTime;
        gm.checkTimes();
        TestGame.RunUntil(() => gm.currTime != before, 2f);
        // A further 0.2 seconds lets the steps that follow the first answer run before the caller
        // asserts.
        TestGame.Run(0.2f);
    }

    static int artifactLevels()
    {
        // Each unlock raises one artifact from 0 to 1, so this sum counts the unlocks; upgrades
        // raise it too.
        return gm.artLvl1 + gm.artLvl2 + gm.artLvl3 + gm.artLvl4 + gm.artLvl5 + gm.artLvl6 + gm.artLvl7 + gm.artLvl8 + gm.artLvl9 + gm.artLvl10;
    }

    [Fact]
    public void OfflineGoldIsPaidForTheTimeAway()
    {
        TestGame.StartPlaying();
        gm.statHighestWave = 100;   // 20 gold a minute
        // Two hours ago, as a string in the form the save stores.
        gm.lastPlayTime = DateTime.UtcNow.AddHours(-2).ToString();
        int gold = gm.resGold;
        serverTime();
        Assert.True(ui.offGoldNoIap.activeSelf);
        ui.clickedOfflineCollectButton();
        // 120 minutes at 20 gold a minute: 2400 gold.
        Assert.Equal(gold + 20 * 120, gm.resGold);
        Assert.False(ui.offGoldNoIap.activeSelf);
    }

    [Fact]
    public void OfflineGoldNeedsFiveMinutesAndIsCappedAtFourHoursUntilThePerkIsBought()
    {
        TestGame.StartPlaying();
        gm.statHighestWave = 100;
        // 200 seconds is under the five minutes needed, so no offline panel opens.
        gm.lastPlayTime = DateTime.UtcNow.AddSeconds(-200).ToString();
        serverTime();
        Assert.False(ui.offGoldNoIap.activeSelf);

        int gold = gm.resGold;
        // Gold was read before this check and nothing was collected since, so the final sum covers
        // only the five-hour payout.
        gm.lastPlayTime = DateTime.UtcNow.AddHours(-5).ToString();
        serverTime();
        // Five hours away, but without the perk only 240 minutes count: 20 × 240 = 4800.
        Assert.Equal(20 * 240, ui.saveOfflineGoldAmt);
        Assert.True(ui.offGoldNoIapKongButton.activeSelf);

        Kongregate.KongregatePage.AnswerPaid = true;
        IapManagerKong.Instance.buyOfflinePerk();
        TestGame.RunUntil(() => ui.offGoldYesIap.activeSelf, 1f);
        Assert.False(ui.offGoldNoIap.activeSelf);
        ui.clickedOfflineCollectButton();
        // With the perk the full 300 minutes are paid: 20 × 300 = 6000.
        Assert.Equal(gold + 20 * 300, gm.resGold);
    }

    [Fact]
    public void VideoAdPaysEachRewardKind()
    {
        TestGame.StartPlaying();
        gm.statHighestWave = 100;
        HashSet<int> kinds = new HashSet<int>();
        int ads = 0;
        // The test does not choose each ad's reward kind, so it keeps watching until all six kinds
        // have been seen, giving up after 40 ads.
        while (kinds.Count < 6 && ads < 40)
        {
            ui.clickedVideoAdButton();
            Assert.True(ui.videoAdPanel.activeSelf);
            ui.clickedWatchAdButton();
            TestGame.RunUntil(() => ui.videoAdCollectButton.activeSelf, 1f);
            ads++;
            // The values are read before collecting so each check can add only the chosen kind's
            // reward.
            int kind = ui.videoAdRewardNum, gold = gm.resGold, bps = gm.resBps, gems = gm.resGems, speed = gm.iap2xSpeedTemp;
            float dmgTime = ui.videoAdDmgBoostTimer, goldTime = ui.videoAdGoldBoostTimer;
            ui.clickedCollectVideoAdButton();
            Assert.False(ui.videoAdPanel.activeSelf);
            // Kinds 0 and 1 add 120 seconds to a boost timer and show its icon; 2 pays 400 gold, 3
            // pays 10 resBps, 4 pays 10 gems, 5 adds 120 to iap2xSpeedTemp and sets double speed.
            if (kind == 0) { Assert.Equal(dmgTime + 120, ui.videoAdDmgBoostTimer); Assert.True(ui.videoAdDmgIcon.activeSelf); }
            if (kind == 1) { Assert.Equal(goldTime + 120, ui.videoAdGoldBoostTimer); Assert.True(ui.videoAdGoldIcon.activeSelf); }
            Assert.Equal(gold + (kind == 2 ? 400 : 0), gm.resGold);
            Assert.Equal(bps + (kind == 3 ? 10 : 0), gm.resBps);
            Assert.Equal(gems + (kind == 4 ? 10 : 0), gm.resGems);
            if (kind == 5) { Assert.Equal(speed + 120, gm.iap2xSpeedTemp); Assert.Equal(2f, gm.settings2xSpeed); }
            kinds.Add(kind);
        }
        Assert.Equal(6, kinds.Count);
        Assert.Equal(ads, gm.adsWatched);
        // Integer division: one milestone per five ads, so 12 ads give 2.
        Assert.Equal(ads / 5, gm.adMilestones);

        // Watch pressed with no video ready plays nothing and leaves the game running.
        UnityEngine.Advertisements.Advertisement.Reset();
        ui.clickedVideoAdButton();
        ui.clickedWatchAdButton();
        // Closing the panel must leave the game unpaused even though no ad played.
        ui.clickedExitButton(ui.videoAdPanel);
        TestGame.Run(0.2f);
        Assert.False(ui.gameIsPaused);
    }

    [Fact]
    public void DailyPlayShowsOnTheUnlockDayAndPaysTheStreak()
    {
        TestGame.StartPlaying();
        // The first day's play unlocked the reward at today's midnight.
        gm.dailyPlayNextTime = DateTime.UtcNow.Date.ToString();
        serverTime();
        Assert.True(ui.dailyPlayButton.activeSelf);
        ui.clickedDailyPlayButton();
        Assert.True(ui.dailyPlayPanel.activeSelf);
        // On the unlock day the panel shows the streak as 1 and collecting advances it to 2.
        Assert.Equal("Consecutive days played: 1", ui.dailyPlayConsecDaysText.text);
        int gold = gm.resGold, bps = gm.resBps, gems = gm.resGems;
        ui.clickedDailyPlayCollect();
        // Day 1 pays 250 gold, 10 resBps and 10 gems.
        Assert.Equal(gold + 250, gm.resGold);
        Assert.Equal(bps + 10, gm.resBps);
        Assert.Equal(gems + 10, gm.resGems);
        Assert.Equal(2, gm.dailyPlayConsecDays);
        Assert.False(ui.dailyPlayButton.activeSelf || ui.dailyPlayPanel.activeSelf);
        // A second time check on the same day must not bring the button back.
        serverTime();
        Assert.False(ui.dailyPlayButton.activeSelf);
    }

    [Fact]
    public void DailyStreakResetsAfterAMissedDayAndItsRewardStopsGrowingAtTenDays()
    {
        TestGame.StartPlaying();
        gm.dailyPlayConsecDays = 6;
        gm.dailyPlayNextTime = DateTime.UtcNow.Date.AddDays(-1).ToString();   // unlocked yesterday, not played
        serverTime();
        ui.clickedDailyPlayButton();
        // Opening the reward after a missed day drops the streak of 6 back to 1, and the reward is
        // day 1's 250 gold.
        Assert.Equal(1, gm.dailyPlayConsecDays);
        int gold = gm.resGold;
        ui.clickedDailyPlayCollect();
        Assert.Equal(gold + 250, gm.resGold);

        // Unlocked today, so a streak of 15 is kept when the panel opens.
        gm.dailyPlayConsecDays = 15;
        gm.dailyPlayNextTime = DateTime.UtcNow.Date.ToString();
        serverTime();
        ui.clickedDailyPlayButton();
        Assert.Equal(15, gm.dailyPlayConsecDays);
        gold = gm.resGold;
        int gems = gm.resGems;
        ui.clickedDailyPlayCollect();
        // The reward stops growing at ten days: 10 × 250 = 2500 gold and 10 × 10 = 100 gems, while
        // the streak still goes on to 16.
        Assert.Equal(gold + 2500, gm.resGold);
        Assert.Equal(gems + 100, gm.resGems);
        Assert.Equal(16, gm.dailyPlayConsecDays);
    }

    static MissionsPanel openMissions()
    {
        // Header button 3 opens the challenges menu and its panel 1 is the missions list.
        ui.openMainMenu();
        ui.clickedMenuHeaderButton(ui.mainMenuButtons[3]);
        ui.clickedChallengesPanelButton(1);
        return ui.missionsPanel.GetComponent<MissionsPanel>();
    }

    [Fact]
    public void ClaimingMissionsPaysGemsAndGivesANewMission()
    {
        TestGame.StartPlaying();
        // Setting progress to the need makes missions 1, 4 and 7 claimable; mission 2 is not.
        gm.m1CurrVal = gm.m1NeedVal;
        gm.m4CurrVal = gm.m4NeedVal;
        gm.m7CurrVal = gm.m7NeedVal;
        MissionsPanel panel = openMissions();
        Assert.True(panel.button1.enabled && panel.button4.enabled && panel.button7.enabled);
        Assert.False(panel.button2.enabled);
        int gems = gm.resGems;
        panel.claimEasy(1);
        panel.claimMedium(1);
        panel.claimHard(1);
        // Easy, medium and hard claims pay 3, 5 and 8 gems: 16 in all.
        Assert.Equal(gems + 3 + 5 + 8, gm.resGems);
        Assert.Equal(3, gm.statMissionsCompleted);
        Assert.DoesNotContain(gm.m1Num, new[] { 1, 2, 3 });
        Assert.DoesNotContain(gm.m4Num, new[] { 1, 2, 3 });
        Assert.DoesNotContain(gm.m7Num, new[] { 1, 2, 4 });
        // Each claimed slot gets a new mission, outside the listed types, starting again at 0
        // progress.
        Assert.Equal(0, gm.m1CurrVal + gm.m4CurrVal + gm.m7CurrVal);
        Assert.False(panel.button1.enabled || panel.button4.enabled || panel.button7.enabled);
    }

    [Fact]
    public void MissionRerollDrawsANewTypeWithItsNeedAndBarsHardTypesAtLowWaves()
    {
        TestGame.StartPlaying();
        MissionsPanel panel = openMissions();
        // Need per mission type; index 0 is unused because types run from 1.
        int[] easyNeed = { 0, 750, 300, 300, 300, 15, 1, 50 };
        int[] mediumNeed = { 0, 3600, 10, 300, 1, 25, 1, 1 };
        // Wave 43 is low enough that medium type 4 and hard type 6 must never be drawn.
        gm.statHighestWave = 43;
        for (int i = 0; i < 30; i++)
        {
            // Slots 1, 2 and 3 are claimed in turn, ten times each.
            int slot = 1 + i % 3;
            // The three easy types before the claim: the new type must differ from all of them,
            // the replaced one included.
            int[] easy = { gm.m1Num, gm.m2Num, gm.m3Num };
            panel.claimEasy(slot);
            int type = new[] { gm.m1Num, gm.m2Num, gm.m3Num }[slot - 1];
            Assert.InRange(type, 1, 7);
            Assert.DoesNotContain(type, easy);
            Assert.Equal(easyNeed[type], new[] { gm.m1NeedVal, gm.m2NeedVal, gm.m3NeedVal }[slot - 1]);

            int[] medium = { gm.m4Num, gm.m5Num, gm.m6Num };
            panel.claimMedium(slot);
            type = new[] { gm.m4Num, gm.m5Num, gm.m6Num }[slot - 1];
            // Type 4 is barred as well as the three types already held.
            Assert.DoesNotContain(type, medium.Append(4));
            Assert.Equal(mediumNeed[type], new[] { gm.m4NeedVal, gm.m5NeedVal, gm.m6NeedVal }[slot - 1]);

            int[] hard = { gm.m7Num, gm.m8Num, gm.m9Num };
            panel.claimHard(slot);
            type = new[] { gm.m7Num, gm.m8Num, gm.m9Num }[slot - 1];
            Assert.DoesNotContain(type, hard.Append(6));
            // Only hard type 3's need is checked: 50.
            if (type == 3) { Assert.Equal(50, new[] { gm.m7NeedVal, gm.m8NeedVal, gm.m9NeedVal }[slot - 1]); }
        }
        // 30 rounds of three claims: 90 missions.
        Assert.Equal(90, gm.statMissionsCompleted);
    }

    [Fact]
    public void ClaimingAnAchievementPaysItsRewardAndRaisesItsLevel()
    {
        TestGame.StartPlaying();
        // Wave 15 meets the first level of achievement 1.
        gm.statHighestWave = 15;
        ui.openMainMenu();
        ui.clickedMenuHeaderButton(ui.mainMenuButtons[3]);
        AchCell cell = TestGame.Find<AchCell>(ui.achievementsPanel, c => c.achNum == 1);
        Assert.True(cell.claimButton.enabled);
        // The claim text shows the reward, 5 resBps now and 10 at the next level, whose button
        // stays off until that level is met.
        Assert.Equal("5", cell.claimText.text);
        int bps = gm.resBps;
        cell.clickedButton();
        Assert.Equal(bps + 5, gm.resBps);
        Assert.Equal(1, gm.achLvl1);
        Assert.False(cell.claimButton.enabled);
        Assert.Equal("10", cell.claimText.text);
    }

    [Fact]
    public void ArtifactButtonUnlocksANewArtifact()
    {
        TestGame.StartPlaying();
        gm.statHighestWave = 10;
        // Wave 10 reaches the first unlock, so the button appears.
        ui.checkForNewArtifact();
        Assert.True(ui.artifactButton.activeSelf);
        ui.clickedArtifactButton();
        Assert.True(ui.artifactPanel.activeSelf);
        Assert.Equal(1, artifactLevels());
        Assert.False(ui.artifactButton.activeSelf);

        ArtifactsLoadingNewPanel reveal = ui.artifactPanel.GetComponent<ArtifactsLoadingNewPanel>();
        int[] levels = { gm.artLvl1, gm.artLvl2, gm.artLvl3, gm.artLvl4, gm.artLvl5, gm.artLvl6, gm.artLvl7, gm.artLvl8, gm.artLvl9, gm.artLvl10 };
        // The unlocked artifact is the only one at level 1; its number is its index plus one.
        int artNum = Array.IndexOf(levels, 1) + 1;
        TestGame.RunUntil(() => reveal.donePanel.activeSelf, 3f);
        Assert.Equal("Artifact " + artNum, reveal.artName.text);
        // clickedContinue is pressed on each step until the panel closes, within 2 seconds.
        TestGame.RunUntil(() => { reveal.clickedContinue(); return !ui.artifactPanel.activeSelf; }, 2f);

        ui.openMainMenu();
        ui.clickedMenuHeaderButton(ui.mainMenuButtons[2]);
        ArtifactCell cell = TestGame.Find<ArtifactCell>(ui.artifactsPanel, c => c.artNum == artNum);
        // The next artifact number, wrapping 10 to 1, must still be locked.
        ArtifactCell other = TestGame.Find<ArtifactCell>(ui.artifactsPanel, c => c.artNum == artNum % 10 + 1);
        Assert.True(cell.unlockedPanel.activeSelf && !cell.lockedPanel.activeSelf);
        Assert.True(other.lockedPanel.activeSelf && !other.unlockedPanel.activeSelf);
    }

    [Fact]
    public void ArtifactUnlocksComeEvery20ThenEvery30WavesAndEndAfterTheTenth()
    {
        TestGame.StartPlaying();
        ArtifactsLoadingNewPanel reveal = ui.artifactPanel.GetComponent<ArtifactsLoadingNewPanel>();
        // Thresholds grow by 20 for the first four unlocks, then by 30: from a start S, the fourth
        // ends at S + 80 and the tenth at S + 260.
        int next = gm.artNextLvl;
        for (int i = 1; i <= 10; i++)
        {
            gm.statHighestWave = gm.artNextLvl;
            ui.checkForNewArtifact();
            ui.clickedArtifactButton();
            next += i <= 4 ? 20 : 30;
            Assert.Equal(next, gm.artNextLvl);
            Assert.Equal(i, artifactLevels());
            TestGame.RunUntil(() => { reveal.clickedContinue(); return !ui.artifactPanel.activeSelf; }, 4f);
        }
        // Wave 1000 is past every threshold, yet no eleventh artifact is offered.
        gm.statHighestWave = 1000;
        ui.checkForNewArtifact();
        Assert.False(ui.artifactButton.activeSelf);
    }

    [Fact]
    public void ArtifactUpgradeSpendsBlueprintsAndStopsAtItsCap()
    {
        TestGame.StartPlaying();
        gm.artLvl1 = 1;
        gm.artLvl6 = 9;
        gm.artLvl9 = 9;
        gm.artLvl10 = 5;
        gm.resBps = 200;
        ui.openMainMenu();
        ui.clickedMenuHeaderButton(ui.mainMenuButtons[2]);
        ArtifactsPanel panel = ui.artifactsPanel.GetComponent<ArtifactsPanel>();
        // Level 1 upgrade costs 20 resBps; level 2 costs 23.
        Assert.Equal("20", panel.cost1.text);
        panel.clickedUpgradeButton(1);
        Assert.Equal(2, gm.artLvl1);
        Assert.Equal(180, gm.resBps);
        Assert.Equal("23", panel.cost1.text);

        panel.clickedUpgradeButton(6);   // 27 + 3 * 9
        panel.clickedUpgradeButton(9);   // 45 + 5 * 9
        // 180 − 54 − 90 leaves 36 resBps.
        Assert.Equal(180 - 54 - 90, gm.resBps);
        // Artifacts 6 and 9 reach level 10, where a cover shows their cap.
        Assert.True(panel.cover6.activeSelf && panel.cover9.activeSelf);
        Assert.False(panel.button10.enabled);   // 42 for 36 blueprints
        // Artifact 1 at level 2 costs 23, which 36 still covers.
        Assert.True(panel.button1.enabled);

        // Aura 8 raises most artifact caps, not the rarer-heroes one.
        gm.auraLvl8 = 2;
        // The panel is refreshed so the raised caps are read.
        panel.updatePanel();
        Assert.False(panel.cover6.activeSelf);
        Assert.True(panel.cover9.activeSelf);
    }

    [Fact]
    public void AuraUpgradeSpendsOrbs()
    {
        TestGame.StartPlaying();
        gm.resOrbs = 100;
        ui.openMainMenu();
        ui.clickedMenuHeaderButton(ui.mainMenuButtons[1]);
        ui.clickedResearchPanelButton(1);
        AurasPanel panel = ui.runestonesPanel.GetComponent<AurasPanel>();
        Assert.True(panel.button1.enabled);
        panel.clickedUpgradeButton(1);
        Assert.Equal(1, gm.auraLvl1);
        // The first level costs 50 of the 100 orbs; the next costs 65.
        Assert.Equal(50, gm.resOrbs);
        Assert.Equal("65", panel.cost1.text);
        Assert.Equal("Lv. 1", panel.lvl1.text);
    }

    [Fact]
    public void AuraCostsGrowWithTheLevelAndTheCapHidesTheButton()
    {
        TestGame.StartPlaying();
        gm.auraLvl7 = 4;
        gm.auraLvl4 = 3;
        gm.resOrbs = 600;
        ui.openMainMenu();
        ui.clickedMenuHeaderButton(ui.mainMenuButtons[1]);
        ui.clickedResearchPanelButton(1);
        AurasPanel panel = ui.runestonesPanel.GetComponent<AurasPanel>();
        // Aura 7 at level 4 costs 550 and aura 4 at level 3 costs 400, both within 600 orbs.
        Assert.Equal("550", panel.cost7.text);
        Assert.Equal("400", panel.cost4.text);
        Assert.True(panel.button4.enabled);
        panel.clickedUpgradeButton(7);
        // After paying 550, 50 orbs remain; level 5 is aura 7's cap, so its button hides and a
        // cover shows.
        Assert.Equal(5, gm.auraLvl7);
        Assert.Equal(50, gm.resOrbs);
        Assert.False(panel.button7.gameObject.activeSelf);
        Assert.True(panel.cover7.activeSelf);
        // 400 is now more than the 50 orbs left.
        Assert.False(panel.button4.enabled);
        Assert.False(panel.button11.enabled);   // one purchase of 25000
    }

    [Fact]
    public void EpicBossIsSummonedAndKeepsTheDamageItTookForTheNextSummon()
    {
        TestGame.StartPlaying();
        gm.statHighestWave = 30;
        gm.baseHpAtHighestWave = 1000000;
        // The boss starts at the full hp the formula gives for this record.
        gm.epicBossHp = gm.calcEpicBossMaxHp();
        Tower hero = TestGame.Build(0, 6);
        hero.baseDps = 1000;   // a levelled hero, as the save holds it
        // The time check comes before opening the panel, so the summon button reads a current
        // clock.
        serverTime();
        ui.clickedOpenButton(ui.epicBossPanel);
        EpicBossPanel panel = ui.epicBossPanel.GetComponent<EpicBossPanel>();
        Assert.True(panel.summonButton.enabled);
        panel.clickedSummonButton();
        Assert.False(ui.epicBossPanel.activeSelf);
        Enemy boss = EnemyManager.Instance.listCurrEnemies.Single(e => e.isEpicBoss);
        // The boss compares equal to null once destroyed, so this waits until it has left.
        TestGame.RunUntil(() => boss == null, 120f);   // walks the path and leaves
        double hp = gm.epicBossHp;
        // Damaged but not killed: the hp kept lies between 1 and the maximum less 1.
        Assert.InRange(hp, 1, gm.calcEpicBossMaxHp() - 1);

        ui.clickedOpenButton(ui.epicBossPanel);
        Assert.False(panel.summonButton.enabled);
        // The next summon is four hours off, so the button shows a wait of 3 hours and some
        // minutes.
        Assert.StartsWith("Wait... 3h", panel.summonButtonText.text);

        // Four hours later the same boss comes back with the hp it had left.
        gm.epicBossNextTime = gm.currTime.ToString();
        // The panel is closed so reopening it reads the new time.
        ui.epicBossPanel.SetActive(false);
        ui.clickedOpenButton(ui.epicBossPanel);
        panel.clickedSummonButton();
        TestGame.Run(0.1f);
        // The boss comes back with exactly the hp kept.
        Assert.Equal(hp, EnemyManager.Instance.listCurrEnemies.Single(e => e.isEpicBoss).currHp);
    }

    [Fact]
    public void BountyPanelShowsTheBossAndItsSpawnsAndSpawnsIt()
    {
        TestGame.StartPlaying();
        gm.statHighestWave = 600;
        gm.baseHpAtHighestWave = 1000;
        serverTime();
        // At wave 600 the bounty is ready with one spawn.
        Assert.Equal(3, gm.bountyStatus);
        Assert.Equal(1, gm.bountySpawns);
        ui.clickedBountyButton();
        Assert.True(ui.bountyPanel.activeSelf && ui.bountyReadyToPlay.activeSelf && ui.bountyReadyToPlaySpawnsRem.activeSelf);
        Assert.False(ui.bountyNotHighEnoughWave.activeSelf);
        Assert.Equal("Spawns Remaining: 1", ui.spawnsRemText.text);

        double hp = gm.bountyCurrHp;
        ui.clickedBountySpawn();
        Assert.False(ui.bountyPanel.activeSelf);
        Assert.Equal(0, gm.bountySpawns);
        // One tenth of a second lets the boss appear with the stored hp.
        TestGame.Run(0.1f);
        Enemy boss = EnemyManager.Instance.listCurrEnemies.Single(e => e.isBountyBoss);
        Assert.Equal(hp, boss.currHp);

        // A killing hit on a boss with the heal skill heals it to half, and the kept hp follows.
        boss.skillNum = 1;
        // A hit for exactly the remaining hp would kill it.
        boss.takeDamage(hp, false, null, false, false);
        // Rounded half of the maximum, e.g. a maximum of 1001 gives 501 (banker's rounding of
        // 500.5 gives 500).
        Assert.Equal(Math.Round(boss.maxHp * 0.5), boss.currHp);
        Assert.Equal(boss.currHp, gm.bountyCurrHp);

        ui.clickedBountyButton();
        Assert.True(ui.bountyReadyToPlaySpawnsRemNo.activeSelf && ui.bountyReadyToPlaySpawnCover.activeSelf);
        Assert.True(gm.bountyIsSpawned);

        // The challenge map clears the field, the boss with it, and the bounty is no longer out.
        ui.clickedOpenChallengeMapPanel();
        ui.clickedPlayChallengeMap();
        TestGame.RunUntil(() => ui.isPlayingChallengeMap, 6f);
        Assert.False(gm.bountyIsSpawned);

        // Below wave 500 the panel says so.
        gm.statHighestWave = 499;
        serverTime();
        ui.clickedBountyButton();
        Assert.True(ui.bountyNotHighEnoughWave.activeSelf);
        Assert.False(ui.bountyReadyToPlay.activeSelf);
    }

    [Fact]
    public void BountySpawnsCost25BlueprintsAndGemsAWaveAbove400()
    {
        TestGame.StartPlaying();
        gm.statHighestWave = 600;
        gm.bountyLastDate = DateTime.UtcNow.Date.ToString();   // today's spawn already used
        // One short of the price at wave 600: (600 − 400) × 25 = 5000.
        gm.resBps = 4999;
        gm.resGems = 5000;
        serverTime();
        Assert.Equal(0, gm.bountySpawns);
        ui.clickedBountyButton();
        Assert.False(ui.spawnsBuyButton.enabled);

        gm.resBps = 5000;
        ui.clickedBountyButton();
        Assert.True(ui.spawnsBuyButton.enabled);
        ui.clickedBountyBuySpawns();
        // The purchase gives 3 spawns and takes 5000 resBps and 5000 gems, leaving 0 of each.
        Assert.Equal(3, gm.bountySpawns);
        Assert.Equal(0, gm.resBps);
        Assert.Equal(0, gm.resGems);
        Assert.True(ui.bountyReadyToPlaySpawnsRem.activeSelf);
    }

    [Fact]
    public void ChallengeMapEndsOnALeakWithOrbsAndReturnsToTheMapWithTheHeroes()
    {
        TestGame.StartPlaying();
        gm.statHighestWave = 80;
        Tower hero = TestGame.Build(0, 6);
        hero.baseDps = 100000;   // a levelled hero, as the save holds it
        serverTime();
        ui.clickedOpenChallengeMapPanel();
        Assert.True(ui.challengeMapPanel.activeSelf);
        Assert.True(ui.challengeMapPlayButton.enabled);

        ui.clickedPlayChallengeMap();
        TestGame.RunUntil(() => ui.isPlayingChallengeMap, 6f);
        Assert.True(ui.mapChallenge.activeSelf);
        Assert.False(ui.listMaps[0].activeSelf);
        // During the challenge the placement list is the challenge's own list, the same object.
        Assert.Same(TowerManager.Instance.listPlacementsChallenge, TowerManager.Instance.listTowerPlacements);
        Assert.True(ui.challengeMapStartButton.activeSelf);
        Assert.Empty(EnemyManager.Instance.listCurrEnemies);

        TestGame.Build(0, 6);
        // The hero's challenge place is kept apart from its place on the main map.
        Assert.Equal(6, hero.onPlaceNumChallenge);
        ui.clickedChallengeMapStartButton();
        EnemyManager em = EnemyManager.Instance;
        // Waits for at least one kill and two enemies in the game area, within 120 seconds.
        TestGame.RunUntil(() => em.challengeKills > 0 && em.listCurrEnemies.Count(e => e.isInGameArea) >= 2, 120f);
        Assert.False(ui.challengeMapDefeatPanel.activeSelf);
        // Two enemies leak in the same frame: the challenge ends once, and the run is not lost.
        // (No enemy spawns in that frame: one that has not started yet has no Animator to stop.)
        ui.challengeMapReadyToSpawn = false;
        foreach (Enemy e in em.listCurrEnemies.Where(e => e.isInGameArea).Take(2).ToList())
        {
            // Setting onPathNum to its path's length puts each enemy at the end of its path, as a
            // leak.
            e.onPathNum = new[] { em.listChallengePath1, em.listChallengePath2, em.listChallengePath3 }[e.challengePathNum].Count;
        }
        TestGame.Run(0.05f);
        Assert.True(ui.challengeMapDefeatPanel.activeSelf);
        int kills = EnemyManager.Instance.challengeKills, orbs = 0;
        // Kill i gives 1 + i / 50 orbs in integer division: 60 kills give 49 × 1 + 11 × 2 = 71.
        for (int i = 1; i <= kills; i++) { orbs += 1 + i / 50; }
        Assert.True(kills > 0);
        // The orbs earned are all the test expects to hold, so the total equals the sum.
        Assert.Equal(orbs, gm.resOrbs);
        Assert.Equal(kills, gm.challengeMapKillRecord);
        Assert.False(ui.defeatPanel.activeSelf || ui.defeatNewPlayerPanel.activeSelf);

        ui.clickedContinueChallengeMap();
        TestGame.RunUntil(() => !ui.isEndingChallengeMap, 6f);
        Assert.False(ui.mapChallenge.activeSelf);
        Assert.True(ui.listMaps[0].activeSelf);
        TowerPlacement placement = TowerManager.Instance.listPlacementsDungeon[5];
        Assert.Same(TowerManager.Instance.listPlacementsDungeon, TowerManager.Instance.listTowerPlacements);
        // The hero is back on main-map place 6, index 5, and at its position.
        Assert.Same(hero, placement.thisTower);
        Assert.Equal(placement.transform.position, hero.transform.position);
        Assert.True(ui.challengeMapImage.gameObject.activeSelf);
        TestGame.RunUntil(() => EnemyManager.Instance.listCurrEnemies.Count > 0, 1f);   // waves go on
        Assert.False(ui.defeatPanel.activeSelf || ui.defeatNewPlayerPanel.activeSelf);

        ui.clickedOpenChallengeMapPanel();
        Assert.False(ui.challengeMapPlayButton.enabled);   // one play a day
    }

    [Fact]
    public void OrcHordeComesFor30SecondsThenCoolsDown()
    {
        TestGame.StartPlaying();
        gm.auraLvl12 = 5;
        ui.clickedOpenOrcHordePanel();
        Assert.True(ui.orcHordePanel.activeSelf);
        Assert.True(ui.orcHordePlayButton.enabled);
        ui.clickedPlayOrcHordeButton();
        Assert.False(ui.orcHordePanel.activeSelf);
        // 1200 seconds less 2% × 5 levels = 10%: 1080.
        Assert.Equal(1080, gm.orcHordeNextTime);   // 20 minutes less 2% a level of aura 12
        TestGame.RunUntil(() => EnemyManager.Instance.listCurrEnemies.Count(e => e.isOrcHorde) >= 10, 5f);

        // Every orc made, until the horde ends and for 3 s after.
        HashSet<Enemy> orcs = new HashSet<Enemy>();
        // Records every orc seen and always returns true, so it can be joined with && to a wait
        // condition.
        Func<bool> seen = () => { orcs.UnionWith(EnemyManager.Instance.listCurrEnemies.Where(e => e.isOrcHorde)); return true; };
        TestGame.RunUntil(() => seen() && gm.orcHordeActiveTime == 0, 31f);
        int spawned = orcs.Count;
        // At least 25 orcs across the 30 seconds.
        Assert.True(spawned >= 25);
        float end = Engine.time + 3f;
        TestGame.RunUntil(() => seen() && Engine.time >= end, 4f);
        // No orc appears in the 3 seconds after the horde ends.
        Assert.Equal(spawned, orcs.Count);
        ui.clickedOpenOrcHordePanel();
        Assert.False(ui.orcHordePlayButton.enabled);
        // The 1080-second cooldown, less the 30-odd seconds played, leaves 17 minutes and some
        // seconds.
        Assert.StartsWith("Wait... 17m", ui.orcHordePlayButtonText.text);
    }
}
