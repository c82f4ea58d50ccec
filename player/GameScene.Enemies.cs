// GameScene: the enemies part. Walking paths, enemy prefabs per team, and the UIManager pools that
// the enemies, towers and drops take their followers, bars, texts and effects from.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>
    /// Fills enemyManager and uiManager with paths, enemy prefabs and pooled combat objects; every
    /// helper it calls is a local function declared at the end, which C# lets the body call before
    /// the declaration.
    /// </summary>
    static void BuildEnemies()
    {
        // Waypoints as x, z pairs (y = 0). The first one is the offscreen start near the spawn side,
        // the last one the exit; rows or columns 7 units apart cross the placements (|x|, |z| <= 10).
        float[] pathRows = { -11, 22, -11, 7, 11, 7, 11, 0, -11, 0, -11, -7, 11, -7, 11, -22 };
        // The same waypoints as pathRows with each x negated and each z kept, so the route zigzags
        // the same rows starting from the other side.
        float[] pathRowsMirror = { 11, 22, 11, 7, -11, 7, -11, 0, 11, 0, 11, -7, -11, -7, -11, -22 };
        // Ten waypoints: enters at x = 0, runs the z = 10, 3.5, -3.5 and -10 rows alternately left
        // and right, and leaves again at x = 0.
        float[] pathLoop = { 0, 22, 0, 10, -11, 10, -11, 3.5f, 11, 3.5f, 11, -3.5f, -11, -3.5f, -11, -10, 0, -10, 0, -22 };
        // pathLoop with x negated, so the first row is run towards +x instead of -x.
        float[] pathLoopMirror = { 0, 22, 0, 10, 11, 10, 11, 3.5f, -11, 3.5f, -11, -3.5f, 11, -3.5f, 11, -10, 0, -10, 0, -22 };
        // Six waypoints in three columns at x = -7, 0 and 7, run down, up and down again, ending
        // at (7, -22).
        float[] pathColumns = { -7, 22, -7, -11, 0, -11, 0, 11, 7, 11, 7, -22 };

        // Pool sizes: enough for the biggest wave (30), a full orc horde (25) or challenge map (30),
        // and for the hits on them (HitPool), with the ones still fading out.
        const int EnemyPool = 80, BarPool = 45, FollowerPool = 40, HitPool = 60, EffectPool = 30;

        // em and ui are short aliases for the static fields, which must already hold their
        // managers, or this first assignment throws a NullReferenceException.
        EnemyManager em = enemyManager;
        UIManager ui = uiManager;
        // A new root object; no object made in this method is parented under it.
        em.enemiesParent = new GameObject("Enemies").transform;

        // Paths: one per map (onMapNum 0-4) and three for the challenge map.
        Transform paths = new GameObject("Paths").transform;
        // Each Path call makes its own waypoint objects, so the challenge paths below share arrays
        // with Temple, Undead and Desert but not Transforms.
        em.listDungeonPath = Path("Dungeon Path", paths, pathRows);
        em.listIslandsPath = Path("Islands Path", paths, pathRowsMirror);
        em.listTemplePath = Path("Temple Path", paths, pathLoop);
        em.listUndeadPath = Path("Undead Path", paths, pathLoopMirror);
        em.listDesertPath = Path("Desert Path", paths, pathColumns);
        em.listChallengePath1 = Path("Challenge Path 1", paths, pathLoop);
        em.listChallengePath2 = Path("Challenge Path 2", paths, pathLoopMirror);
        em.listChallengePath3 = Path("Challenge Path 3", paths, pathColumns);
        // Refers to the same list object as listDungeonPath, not a copy.
        em.listUsePath = em.listDungeonPath;   // the first map, until a wave picks the map's path

        // Enemy prefabs: normal enemies cycle through the four kinds (normal, tank, speedster, undead).
        Action<Enemy, int> normal = (e, i) => e.enemyType = i % 4;
        // The index is ignored for bosses; only normal enemies use it.
        Action<Enemy, int> miniBoss = (e, i) => e.isMiniBoss = true;
        Action<Enemy, int> boss = (e, i) => e.isBoss = true;
        // Gives four prefabs named Orc 1 to Orc 4 with enemyType 0, 1, 2 and 3.
        em.listOrcEnemies = Enemies("Orc", 4, normal);
        em.listOrcMiniBosses = Enemies("Orc Mini Boss", 2, miniBoss);
        em.listOrcBosses = Enemies("Orc Boss", 2, boss);
        em.listToon1Enemies = Enemies("Toon1", 4, normal);
        em.listToon1MiniBosses = Enemies("Toon1 Mini Boss", 2, miniBoss);
        em.listToon1Bosses = Enemies("Toon1 Boss", 2, boss);
        em.listPirateEnemies = Enemies("Pirate", 4, normal);
        em.listPirateMiniBosses = Enemies("Pirate Mini Boss", 2, miniBoss);
        em.listPirateBosses = Enemies("Pirate Boss", 2, boss);
        em.listToon2Enemies = Enemies("Toon2", 4, normal);
        em.listToon2MiniBosses = Enemies("Toon2 Mini Boss", 2, miniBoss);
        em.listToon2Bosses = Enemies("Toon2 Boss", 2, boss);
        // A count of 1 makes one prefab named without a number, and [0] takes it.
        em.chestMimic = Enemies("Chest Mimic", 1, (e, i) => e.isChestMimic = true)[0];
        em.listEpicBosses = Enemies("Epic Boss", 6, (e, i) => e.isEpicBoss = true);
        em.listBountyBosses = Enemies("Bounty Boss", 4, (e, i) => e.isBountyBoss = true);
        em.challengeListMonsters = new List<Enemy>();
        // Collects the 16 normal enemies, four per team in the order Orc, Toon1, Pirate, Toon2; no
        // boss or mini boss is added.
        foreach (List<Enemy> team in new[] { em.listOrcEnemies, em.listToon1Enemies, em.listPirateEnemies, em.listToon2Enemies })
        {
            // AddRange copies references, so these are the same Enemy objects as in the team
            // lists.
            em.challengeListMonsters.AddRange(team);
        }

        // UI that follows the enemies: bars, followers, damage texts, the focus arrow, banners.
        ui.combatUiParent = new GameObject("Combat UI");
        Transform combatUi = ui.combatUiParent.transform;
        // Forty-five bars, BarPool, so one enemy hp bar is on hand for each enemy of a 30-enemy
        // wave with room left over.
        ui.enemyHpBarPool = Pool(BarPool, () => HpBar("Enemy Hp Bar", combatUi));
        ui.orcHordeHpBarPool = Pool(FollowerPool, () => HpBar("Orc Horde Hp Bar", combatUi));
        // The boss bars are single objects, not pools.
        ui.enemyHpBarBoss = Hidden(HpBar("Boss Hp Bar", combatUi));
        ui.enemyHpBarEpicBoss = Hidden(HpBar("Epic Boss Hp Bar", combatUi));
        ui.enemyHpBarBountyBoss = Hidden(HpBar("Bounty Boss Hp Bar", combatUi));
        ui.enemyUiFollowerPool = Pool(EnemyPool, () =>
        {
            // The RectTransform cast only holds if the made object carries a RectTransform; on a
            // plain Transform it throws InvalidCastException.
            EnemyUiFollower follower = Make<EnemyUiFollower>("Enemy Ui Follower", combatUi);
            follower._rectTransform = (RectTransform)follower.transform;
            return follower;
        });
        // The texts sit under their own child object, and each DmgTextPrefab is handed that same
        // child as parentPoolObject.
        GameObject textParent = Child("Dmg Text Pool", combatUi);
        ui.dmgTextPool = Pool(HitPool, () =>
        {
            Text text = Make<Text>("Dmg Text", textParent.transform);
            text.gameObject.AddComponent<Animator>();
            text.gameObject.AddComponent<DmgTextPrefab>().parentPoolObject = textParent;
            return text;
        });
        // Hidden returns the component it is given, so .gameObject stores the arrow's object.
        ui.enemyFocusArrow = Hidden(Make<EnemyFocusArrow>("Enemy Focus Arrow", combatUi)).gameObject;
        ui.bossIncomingPanel = Banner("Boss Incoming Panel", combatUi);
        ui.miniBossIncomingPanel = Banner("Mini Boss Incoming Panel", combatUi);
        ui.epicBossIncomingPanel = Banner("Epic Boss Incoming Panel", combatUi);
        ui.bountyBossIncomingPanel = Banner("Bounty Boss Incoming Panel", combatUi);
        ui.orcHordeIncomingPanel = Banner("Orc Horde Incoming Panel", combatUi);

        // Objects in the field: shields, status followers, marks, drops and effects.
        ui.combatObjectsParent = new GameObject("Combat Objects");
        Transform combat = ui.combatObjectsParent.transform;
        // Three shield pools of 40, one for each of melee, range and mage, filled the same way.
        ui.enemyMeleeShieldPool = Pool(FollowerPool, () => Make<EnemyShield>("Enemy Shield Melee", combat));
        ui.enemyRangeShieldPool = Pool(FollowerPool, () => Make<EnemyShield>("Enemy Shield Range", combat));
        ui.enemyMageShieldPool = Pool(FollowerPool, () => Make<EnemyShield>("Enemy Shield Mage", combat));
        // The number passed to Status becomes statusEffect: 1 frost, 2 poison, 3 bleed, 4 freeze.
        ui.frostPool = Pool(FollowerPool, () => Status("Frost", 1, combat));
        ui.poisonPool = Pool(FollowerPool, () => Status("Poison", 2, combat));
        ui.bleedPool = Pool(FollowerPool, () => Status("Bleed", 3, combat));
        // Freeze and stun followers come from EnemyPool (80) rather than FollowerPool (40).
        ui.freezePool = Pool(EnemyPool, () => Status("Freeze", 4, combat));
        ui.stunPool = Pool(EnemyPool, () => Make<StunEffectFollower>("Stun Effect", combat));
        ui.goldLustMarkPool = Pool(FollowerPool, () => Make<GoldLustMark>("Gold Lust Mark", combat));
        // Forty gold drops, each with its Coin 1 to Coin 3 children from Drop.
        ui.goldDropPool = Pool(FollowerPool, () => Drop("Gold Drop", combat));
        // The four chest drops are single hidden objects, each built like a gold drop.
        ui.chestDropSmall = Hidden(Drop("Chest Drop Small", combat));
        ui.chestDropMedium = Hidden(Drop("Chest Drop Medium", combat));
        ui.chestDropBig = Hidden(Drop("Chest Drop Big", combat));
        ui.chestDropHuge = Hidden(Drop("Chest Drop Huge", combat));
        // Blood uses HitPool (60); the three crit pools below use EffectPool (30).
        ui.bloodPool = Pool(HitPool, () => Hit("Blood", combat));
        ui.meleeCritPool = Pool(EffectPool, () => Hit("Melee Crit", combat));
        ui.rangeCritPool = Pool(EffectPool, () => Hit("Range Crit", combat));
        ui.mageCritPool = Pool(EffectPool, () => Hit("Mage Crit", combat));
        ui.goldDropParticlesPool = Pool(FollowerPool, () => Hit("Gold Drop Particles", combat));
        ui.goldDropBossParticles = Hidden(Hit("Gold Drop Boss Particles", combat));
        ui.goldDropChestParticles = Hidden(Hit("Gold Drop Chest Particles", combat));
        // Objects turns the List<UseSpell> into the List<GameObject> the field takes, keeping
        // count and order.
        ui.useSpellParticlesPool = Objects(Pool(EffectPool, () =>
        {
            UseSpell spell = Make<UseSpell>("Use Spell Particles", combat);
            // The ParticleSystem is added after Make and stored on the UseSpell.
            spell.particleSystem = spell.gameObject.AddComponent<ParticleSystem>();
            return spell;
        }));
        // Each Effects call gives a list of GameObjects whose entries all share one name.
        ui.enemySkillHealPool = Effects("Enemy Skill Heal", EffectPool, combat);
        ui.enemySkillTelePool = Effects("Enemy Skill Teleport", EffectPool, combat);
        ui.particlesPowerShot = Effects("Particles Power Shot", EffectPool, combat);
        ui.particlesFireExplosion = Effects("Particles Fire Explosion", EffectPool, combat);
        ui.particlesExplosiveShot = Effects("Particles Explosive Shot", EffectPool, combat);
        ui.particlesPierceShot = Effects("Particles Pierce Shot", EffectPool, combat);
        ui.particlesLightning = Effects("Particles Lightning", EffectPool, combat);
        // These effects get smaller pools: 10 for level up, 4 each for rain of fire and death
        // awaits.
        ui.particlesLevelUp = Effects("Particles Level Up", 10, combat);
        ui.particlesRainOfFire = Effects("Particles Rain Of Fire", 4, combat);
        ui.particlesDeathAwaits = Effects("Particles Death Awaits", 4, combat);
        // A pool of one, from which [0] takes the single object.
        ui.particlesTeleportEnemyAwayEnd = Effects("Particles Teleport Enemy Away End", 1, combat)[0];
        ui.spDropPuff = Effects("Sp Drop Puff", 1, combat)[0];
        PlayMainAnimThenHide glow = Make<PlayMainAnimThenHide>("Sp Drop Glow", combat);
        glow.animator = glow.gameObject.AddComponent<Animator>();
        // The glow's Animator is stored on it, with a hide time of 2 s.
        glow.hideTime = 2f;
        ui.spDropGlow = Hidden(glow).gameObject;

        // Instantiated by TowerBuildCell, which destroys each clone after 2 s.
        ParticlesPlayThenHide built = Effect("Particles Built Tower", null);
        // The object is made into a prefab rather than kept in a pool.
        ui.particlesBuiltTower = Engine.MakePrefab(built.gameObject);

        // Helpers, local so that the other parts may use the same names.

        List<Transform> Path(string name, Transform parent, float[] xz)
        {
            // Each path gets its own root under Paths.
            Transform root = Child(name, parent).transform;
            List<Transform> path = new List<Transform>();
            // Reads the array in x, z pairs, so it needs an even length; e.g. pathColumns' 12
            // values give i = 0, 2 … 10 and Waypoint 0 to Waypoint 5.
            for (int i = 0; i < xz.Length; i += 2)
            {
                Transform point = Child("Waypoint " + (i / 2), root).transform;
                // Every waypoint lies on y = 0.
                point.position = new Vector3(xz[i], 0f, xz[i + 1]);
                path.Add(point);
            }
            return path;
        }

        // Enemy prefabs with their Animator; set marks each one's flags and kind.
        List<Enemy> Enemies(string name, int count, Action<Enemy, int> set)
        {
            List<Enemy> list = new List<Enemy>();
            for (int i = 0; i < count; i++)
            {
                // Multi-prefab lists number from 1, such as Orc 1, while a single prefab keeps the
                // bare name.
                Enemy enemy = Make<Enemy>(count > 1 ? name + " " + (i + 1) : name);
                enemy.gameObject.AddComponent<Animator>();
                set(enemy, i);
                // set runs before Engine.MakePrefab, so the flags and enemyType are already on the
                // enemy when it is passed in; the list keeps what MakePrefab returns.
                list.Add(Engine.MakePrefab(enemy));
            }
            return list;
        }

        // A pool of inactive objects, ready for the code to pick the first inactive one.
        List<T> Pool<T>(int count, Func<T> make) where T : Component
        {
            List<T> pool = new List<T>();
            // Each new object goes through Hidden before it is added, in creation order.
            for (int i = 0; i < count; i++) { pool.Add(Hidden(make())); }
            return pool;
        }

        List<GameObject> Objects<T>(List<T> pool) where T : Component
        {
            // ConvertAll builds a new list with each component's GameObject, leaving the pool list
            // unchanged.
            return pool.ConvertAll(c => c.gameObject);
        }

        EnemyHpBar HpBar(string name, Transform parent)
        {
            EnemyHpBar bar = Make<EnemyHpBar>(name, parent);
            // Adds the Slider on the bar's own object.
            bar.gameObject.AddComponent<Slider>();
            return bar;
        }

        // A banner that plays its "Main" animation and hides itself.
        GameObject Banner(string name, Transform parent)
        {
            BossIncomingText banner = Make<BossIncomingText>(name, parent);
            // The Animator is added before the banner is hidden and its object returned.
            banner.gameObject.AddComponent<Animator>();
            return Hidden(banner).gameObject;
        }

        StatusEffectFollower Status(string name, int statusEffect, Transform parent)
        {
            StatusEffectFollower follower = Make<StatusEffectFollower>(name, parent);
            // Ties this follower to its status code; the four pools above are identical except for
            // this value.
            follower.statusEffect = statusEffect;
            return follower;
        }

        GoldDrop Drop(string name, Transform parent)
        {
            GoldDrop drop = Make<GoldDrop>(name, parent);
            // Three child objects for the coins, stored as coin1 to coin3.
            drop.coin1 = Child("Coin 1", drop.transform);
            drop.coin2 = Child("Coin 2", drop.transform);
            drop.coin3 = Child("Coin 3", drop.transform);
            return drop;
        }

        // Particles that hide themselves a second after they show.
        ParticleSystem Hit(string name, Transform parent)
        {
            ParticleSystem particles = Make<ParticleSystem>(name, parent);
            // HitParticles is added beside the ParticleSystem, which is the component kept in the
            // pool.
            particles.gameObject.AddComponent<HitParticles>();
            return particles;
        }

        // Particles that play when shown and hide after two seconds.
        ParticlesPlayThenHide Effect(string name, Transform parent)
        {
            ParticlesPlayThenHide effect = Make<ParticlesPlayThenHide>(name, parent);
            // The particle system is added here and stored on the component, and both are returned
            // together.
            effect.particleSystem = effect.gameObject.AddComponent<ParticleSystem>();
            effect.hideAfterTime = 2f;
            return effect;
        }

        List<GameObject> Effects(string name, int count, Transform parent)
        {
            // Builds count objects, all named name under parent, and gives their GameObjects
            // rather than the components.
            return Objects(Pool(count, () => Effect(name, parent)));
        }
    }
}
