/*
 * Tests towers, waves and the hero menus by driving the game through TestGame and Engine: each
 * test calls TestGame.StartPlaying, builds heroes or spawns a wave, then steps the game with
 * TestGame.RunUntil or TestGame.Run until the wanted state appears within a time bound. The
 * managers are reached through their static Instance fields, so every test begins by starting play
 * instead of relying on what an earlier test left. Two helpers do the setup the spell and bounce
 * tests share: twoEnemies gives a fresh wave's enemies on the path, and shoot fires one pooled
 * projectile by hand and waits until it is spent.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Waves, tower attacks and projectiles, kills and rewards, build, upgrade menu.</summary>
public class CombatTests
{
    [Fact]
    public void WaveIsFoughtAndTheNextStartsWithMoreHpAndGoldGained()
    {
        TestGame.StartPlaying();
        TestGame.Build(0, 6);
        // The wave number and gold are read before any fighting, so the checks below compare
        // against this start.
        int wave = GameManager.Instance.onWaveNum, gold = GameManager.Instance.resGold;
        double hp = GameManager.Instance.baseEnemyHp;
        // Waiting for the first enemy first means the wave-number wait below covers a wave that
        // really spawned.
        TestGame.RunUntil(() => EnemyManager.Instance.listCurrEnemies.Count > 0);
        TestGame.RunUntil(() => GameManager.Instance.onWaveNum > wave, 300f);
        Assert.True(GameManager.Instance.baseEnemyHp > hp);
        // Gold is awaited with its own bound, not asserted at once, after the wave number has
        // risen.
        TestGame.RunUntil(() => GameManager.Instance.resGold > gold, 10f);
        Assert.False(UIManager.Instance.defeatPanel.activeSelf || UIManager.Instance.defeatNewPlayerPanel.activeSelf);
    }

    /// <summary>A new wave without heroes, once two of its enemies are on the path.</summary>
    static Enemy[] twoEnemies()
    {
        TestGame.StartPlaying();
        EnemyManager.Instance.spawnNewWave();
        return TestGame.EnemiesOnPath();
    }

    /// <summary>Fires a pooled shot as Tower.dealDmg does.</summary>
    static Projectile shoot(Tower tower, Enemy target, double dmg, int bounces, float ratio)
    {
        // First throws if every projectile in the pool is active; an inactive one is a free shot.
        Projectile shot = tower.subClass.projectilePool.First(p => !p.gameObject.activeSelf);
        shot.transform.position = tower.transform.position + new Vector3(0, 0.5f, 0);
        shot.fromTower = tower;
        shot.targetEnemy = target;
        shot.dmgAmt = dmg;
        shot.bouncesRemaining = bounces;
        shot.bounceDmgRatio = ratio;
        // Activation comes after every field is set, so whatever runs when the shot turns active
        // sees its final target, damage and bounces.
        shot.gameObject.SetActive(true);
        // The shot turning inactive again marks it as spent; up to 20 seconds are allowed.
        TestGame.RunUntil(() => !shot.gameObject.activeSelf, 20f);
        return shot;
    }

    [Fact]
    public void SpellShotCastsItsSpellOnce()
    {
        Enemy[] enemies = twoEnemies();
        Tower tower = TowerManager.Instance.listTowers[0];
        // The expected damage below depends on this hero, so the test first checks it is tower
        // 111.
        Assert.Equal(111, tower.subClass.towerID);
        tower.isCastingSpell = true;
        shoot(tower, enemies[0], 100, 0, 0f);
        Assert.False(tower.isCastingSpell);
        // The assertions take 1000000 as the enemy's starting hp: the shot's 100 plus two times
        // getDmg(false) from the spell. The last argument is xUnit's precision, three decimal
        // places.
        Assert.Equal(1000000 - 100 - 2 * tower.getDmg(false), enemies[0].currHp, 3);

        shoot(tower, enemies[0], 100, 0, 0f);
        // The spell flag was cleared by the first shot, so this one adds only its 100: 200 in all,
        // still with one spell's damage.
        Assert.Equal(1000000 - 200 - 2 * tower.getDmg(false), enemies[0].currHp, 3);
    }

    [Fact]
    public void ConfusionBeforeTheFirstWaypointTurnsTheEnemyBackToThePathStartOnly()
    {
        // The enemy chosen is still heading to waypoint 1, before the first turn of the path.
        Enemy enemy = twoEnemies().First(e => e.onPathNum == 1);
        enemy.useSpell(TowerManager.Instance.listTowers.First(t => t.subClass.towerID == 321));
        Assert.True(enemy.isConfused);
        TestGame.RunUntil(() => !enemy.isConfused, 5f);
        // When the confusion ends the enemy is still on waypoint 1, not moved below it, and must
        // then go on to reach waypoint 2.
        Assert.Equal(1, enemy.onPathNum);
        TestGame.RunUntil(() => enemy.onPathNum == 2, 20f);
    }

    [Fact]
    public void BounceShotHitsASecondEnemyForTheRatio()
    {
        Enemy[] enemies = twoEnemies();
        Tower tower = TowerManager.Instance.listTowers.First(t => t.subClass.towerType == 2);
        Projectile shot = shoot(tower, enemies[0], 100, 1, 0.5f);
        Assert.Equal(1000000 - 100, enemies[0].currHp, 3);
        // The bounce hits the second enemy for 100 × 0.5 = 50.
        Assert.Equal(1000000 - 50, enemies[1].currHp, 3);
        Assert.Equal(0, shot.bouncesRemaining);
        Assert.Null(shot.targetEnemy);
    }

    [Fact]
    public void LeakOpensTheDefeatPanel()
    {
        TestGame.StartPlaying();
        EnemyManager.Instance.spawnNewWave();
        // No tower is built, so the wave walks through; the new-player defeat panel is awaited for
        // up to 200 seconds.
        TestGame.RunUntil(() => UIManager.Instance.defeatNewPlayerPanel.activeSelf, 200f);
    }

    [Fact]
    public void BuildUpgradeMilestoneInfoAndRemove()
    {
        TestGame.StartPlaying();
        Tower tower = TestGame.Build(0, 3);
        // Placement index 2 holds place number 3, so list indexes run one below onPlaceNum.
        TowerPlacement placement = TowerManager.Instance.listTowerPlacements[2];
        Assert.Same(tower, placement.thisTower);
        Assert.Equal(3, tower.onPlaceNum);
        Assert.Equal(1, TowerManager.Instance.numActiveTowers);
        Assert.True(TowerManager.Instance.upgradeTowerMenu.activeSelf);

        TowerUpgradeMenu menu = TowerManager.Instance.upgradeTowerMenu.GetComponent<TowerUpgradeMenu>();
        // With 1000 gold the upgrade is affordable; a tenth of a second passes before level and
        // cost are read.
        GameManager.Instance.resGold = 1000;
        TestGame.Run(0.1f);
        int level = tower.level, cost = tower.levelCost;
        menu.buttonUpgrade();
        Assert.Equal(level + 1, tower.level);
        Assert.Equal(1000 - cost, GameManager.Instance.resGold);

        int milestone = tower.nextLevelMilestone;
        menu.buttonLevelMilestone();
        // One press moves the milestone on by 25 levels.
        Assert.Equal(milestone + 25, tower.nextLevelMilestone);

        menu.buttonInfo();
        Assert.Same(tower, TowerManager.Instance.infoTowerMenu.GetComponent<TowerInfoMenu>().thisTower);
        Assert.True(TowerManager.Instance.infoTowerMenu.activeSelf);

        // The only placed hero stays. With three, one is removed per wave, in either hero's menu.
        menu.buttonRemove();
        Assert.Same(tower, placement.thisTower);
        // A second and third hero, on places 4 and 5, make three heroes placed, so removal is
        // allowed.
        Tower exotic = TestGame.Build(TowerManager.Instance.listTowers.IndexOf(TowerManager.Instance.exoticMelee), 4);
        TestGame.Build(1, 5);
        // Clicking place 3 selects its hero; removing it empties the place and sets its onPlaceNum
        // to 0.
        Engine.Click(placement.gameObject);
        menu.buttonRemove();
        Assert.Null(placement.thisTower);
        Assert.Equal(0, tower.onPlaceNum);
        Assert.Equal(2, TowerManager.Instance.numActiveTowers);
        Engine.Click(TowerManager.Instance.listTowerPlacements[3].gameObject);
        Assert.Same(exotic, TowerManager.Instance.activeTower);
        // Selecting and removing the exotic hero in the same wave leaves it on place 4, with two
        // heroes still counted.
        menu.buttonRemove();
        Assert.Equal(4, exotic.onPlaceNum);
        Assert.Equal(2, TowerManager.Instance.numActiveTowers);
    }
}
