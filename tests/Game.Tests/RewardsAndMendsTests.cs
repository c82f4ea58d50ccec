/*
 * Each test starts a playing game through TestGame and drives one feature through the game's
 * singletons. It covers a tournament card claim that raises card levels, bounty keys bought
 * through IapManagerKong, Boss Rush wave steps, the exotic info menu's passive icons, the hero
 * count after the challenge map ends, and a horde orc that leaves the path. Every check reads
 * state straight off GameManager, UIManager, TowerManager or EnemyManager after the action.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>Tournament cards, bounty keys and the skill tree, Boss Rush, the fifth exotic
/// passive, the heroes counted after the challenge map and the horde orcs that leak.</summary>
public class RewardsAndMendsTests
{
    [Fact]
    public void TournamentClaimDrawsCardsFromTheCollectionAndRaisesTheirLevels()
    {
        TestGame.StartPlaying();
        TournamentPanel tournament = UIManager.Instance.tournPanel.GetComponent<TournamentPanel>();
        TournRewardsPanel rewards = tournament.tournRewardsPanel;
        // Baseline total of card levels. The claim must add exactly one level per card drawn, so 2
        // common plus 1 legendary gives levels + 3.
        int levels = TestGame.CardLevels();
        rewards.commonNum = 2;
        rewards.legendaryNum = 1;
        // Activating the claim panel is what runs the claim here. The asserts that follow expect
        // it to be done at once, with no frames run.
        tournament.claimPanel.SetActive(true);
        Assert.Equal(levels + 3, TestGame.CardLevels());
        Assert.Equal(3, rewards.listCells.Count);
        // Every drawn card must be an entry of CollectionsManager's list, not a copy made for the
        // reward.
        Assert.All(rewards.listCells, c => Assert.Contains(c.GetComponent<NewCardCell>().tournCard, CollectionsManager.Instance.listCards));
        Assert.True(GameManager.Instance.tournClaimedReward);

        // With every legendary card at its cap, a legendary reward draws nothing and the claim still completes.
        rewards.clickedExitButton();
        // Clearing the flag lets the second assert on tournClaimedReward show that this second
        // claim set it again.
        GameManager.Instance.tournClaimedReward = false;
        // Picks, by name, every public GameManager field that starts with "card" and ends with
        // "5", and sets each one to 10.
        foreach (FieldInfo f in typeof(GameManager).GetFields().Where(f => f.Name.StartsWith("card") && f.Name.EndsWith("5")))
        {
            f.SetValue(GameManager.Instance, 10);
        }
        levels = TestGame.CardLevels();
        // legendaryNum is still 1 from the first claim and commonNum is now 1. Only levels + 1 is
        // expected, so the legendary draw adds nothing.
        rewards.commonNum = 1;
        tournament.claimPanel.SetActive(true);
        Assert.Equal(levels + 1, TestGame.CardLevels());
        Assert.True(GameManager.Instance.tournClaimedReward);
    }

    [Fact]
    public void PaidBountyKeysAddSkillPointsAndRefreshTheSkillTree()
    {
        TestGame.StartPlaying();
        IapManagerKong iap = IapManagerKong.Instance;
        int sps = GameManager.Instance.resSps;
        iap.buyBountyKeys1();
        // The 0.2 s run lets the Kongregate answer arrive. AnswerPaid has not been set yet, so
        // this first purchase fails and the skill points stay the same.
        TestGame.Run(0.2f);
        Assert.Equal(sps, GameManager.Instance.resSps);
        Assert.True(UIManager.Instance.iapFailed.activeSelf);

        // From here on the fake Kongregate page answers every purchase as paid.
        Kongregate.KongregatePage.AnswerPaid = true;
        iap.buyBountyKeys2();
        TestGame.Run(0.2f);
        // The second bounty key pack adds 50 skill points, and the skill tree text must already
        // show the new total.
        Assert.Equal(sps + 50, GameManager.Instance.resSps);
        Assert.Contains((sps + 50).ToString(), iap.skillTreePanel.spsText.text);
    }

    [Fact]
    public void BossRushStepsByFiveAndEndsAtItsTarget()
    {
        TestGame.StartPlaying();
        // Wave 37 with a Boss Rush target of 45. The first completion lands on 40, the second on
        // 45, the target. bossRushActive is then 0, and the next completion adds only 1, giving
        // 46.
        GameManager.Instance.onWaveNum = 37;
        GameManager.Instance.maxBossRushWave = 45;
        UIManager.Instance.clickedOpenBossRushPanel();
        Assert.True(UIManager.Instance.bossRushPanel.activeSelf);
        // The play button must close the Boss Rush panel as it starts the rush.
        UIManager.Instance.clickedPlayBossRushButton();
        Assert.False(UIManager.Instance.bossRushPanel.activeSelf);
        GameManager.Instance.completedWave();
        Assert.Equal(40, GameManager.Instance.onWaveNum);
        GameManager.Instance.completedWave();
        Assert.Equal(45, GameManager.Instance.onWaveNum);
        Assert.Equal(0, UIManager.Instance.bossRushActive);
        GameManager.Instance.completedWave();
        Assert.Equal(46, GameManager.Instance.onWaveNum);
    }

    [Fact]
    public void ExoticPassiveFiveShowsItsOwnLockState()
    {
        TestGame.StartPlaying();
        TowerInfoMenu info = TowerManager.Instance.infoTowerMenu.GetComponent<TowerInfoMenu>();
        // The expected colours pair exotic1Tree5 = 1 with a white passiveIcon4 and exotic1Tree6 =
        // 0 with a faded passiveIcon5.
        GameManager.Instance.exotic1Tree5 = 1;
        GameManager.Instance.exotic1Tree6 = 0;
        info.thisTower = TowerManager.Instance.exoticMelee;
        // Activating the info menu with thisTower already set is what draws the icons checked
        // below.
        TowerManager.Instance.infoTowerMenu.SetActive(true);
        Assert.Equal(UIManager.colorWhite, info.passiveIcon4.color);
        Assert.Equal(UIManager.colorWhiteFaded, info.passiveIcon5.color);
    }

    [Fact]
    public void ChallengeMapEndRecountsOnlyTheNormalMapHeroes()
    {
        TestGame.StartPlaying();
        // One hero is built on the map, and the counter is then set to a wrong 3. Ending the
        // challenge map must recount it to the single hero.
        TestGame.Build(0, 1);
        TowerManager.Instance.numActiveTowers = 3;
        UIManager.Instance.reallyEndChallengeMap();
        Assert.Equal(1, TowerManager.Instance.numActiveTowers);
    }

    [Fact]
    public void LeakingHordeOrcLeavesTheHordeCount()
    {
        TestGame.StartPlaying();
        // A positive horde time lets horde orcs spawn. It is reset to 0 once one is in play, so no
        // more spawn while the leak is watched.
        GameManager.Instance.orcHordeActiveTime = 30;
        TestGame.RunUntil(() => EnemyManager.Instance.orcsInPlay > 0);
        GameManager.Instance.orcHordeActiveTime = 0;
        int orcs = EnemyManager.Instance.orcsInPlay;
        Enemy orc = EnemyManager.Instance.listCurrEnemies.First(e => e.isOrcHorde);
        // Setting onPathNum to the path length puts the orc past the last path point. The wait
        // uses Unity's null check for a destroyed object and gives up after 2 s.
        orc.onPathNum = EnemyManager.Instance.listUsePath.Count;
        TestGame.RunUntil(() => orc == null, 2f);
        Assert.Equal(orcs - 1, EnemyManager.Instance.orcsInPlay);
    }
}
