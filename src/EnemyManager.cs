    /*
     * Spawns enemies onto the field and records each one in listCurrEnemies. spawnNewWave builds a
     * whole wave in one call: it picks the walking path from the map, the enemy team from the
     * wave's block of ten, a wave size, a shield chance and at most one special enemy. It then
     * staggers them through each enemy's waitToMoveTimer instead of spawning over time. Update
     * waits until the game is loaded and the tutorial is done, calls spawnNewWave when needNewWave
     * is set and a tower is active, and separately trickles in orc horde and challenge map enemies
     * on 0.33 s timers up to fixed caps. getShieldType and getSpawnWaitTime serve these paths and
     * read shieldChance and the wave number.
     */
    using System.Collections.Generic;
    using UnityEngine;
    using UnityEngine.SceneManagement;
    
    public class EnemyManager : MonoBehaviour
    {    
    	/// <summary>
    	/// Set in Awake, so it holds the last instance to wake; EpicBossPanel reaches the spawn
    	/// lists through it.
    	/// </summary>
    	public static EnemyManager Instance;
    
        [Header("General")]
        public bool needNewWave;
        public Transform enemiesParent;
        /// <summary>
        /// Percent chance, recomputed per wave, that getShieldType hands out a shield. It can fall
        /// to zero or below, which turns shields off.
        /// </summary>
        public int shieldChance;
        
        [Header("Current Enemies")]
        public List<Enemy> listCurrEnemies;
        
        [Header("Walking Paths")]
        public List<Transform> listUsePath;
        public List<Transform> listDungeonPath;
        public List<Transform> listIslandsPath;
        public List<Transform> listTemplePath;
        public List<Transform> listUndeadPath;
        public List<Transform> listDesertPath;
        public List<Transform> listChallengePath1;
        public List<Transform> listChallengePath2;
        public List<Transform> listChallengePath3;
        
        [Header("Use Enemies Lists")]
        public List<Enemy> listUseEnemies;        
        public List<Enemy> listUseMiniBosses;
        public List<Enemy> listUseBosses;
        
        [Header("Orc Enemies")]
        public List<Enemy> listOrcEnemies;
        public List<Enemy> listOrcMiniBosses;
        public List<Enemy> listOrcBosses;
        
        [Header("Toon 1 Enemies")]
        public List<Enemy> listToon1Enemies;       
        public List<Enemy> listToon1MiniBosses;
        public List<Enemy> listToon1Bosses;
        
        [Header("Pirate Enemies")]
        public List<Enemy> listPirateEnemies;
        public List<Enemy> listPirateMiniBosses;
        public List<Enemy> listPirateBosses;
        
        [Header("Toon 2 Enemies")]
        public List<Enemy> listToon2Enemies;
        public List<Enemy> listToon2MiniBosses;
        public List<Enemy> listToon2Bosses;

        [Header("Epic Bosses")]
        public List<Enemy> listEpicBosses;

        [Header("Bounty Bosses")]
        public List<Enemy> listBountyBosses;
        
        
        [Header("Chest Mimic")]
        public Enemy chestMimic;
        
        [Header("Orc Horde Stuff")]
        public int orcsInPlay;
        private float orcSpawnTimer;
        
        [Header("Challenge Map Stuff")]
        public int challengeMapEnemyCount;
        public List<Enemy> challengeListMonsters;
        public int challengeKills;
        /// <summary>
        /// Multiplied by a small factor with each challenge spawn and rounded to a whole number
        /// each time.
        /// </summary>
        public double challengeEnemyHp;
        private float challengeSpawnTimer;
        
        private void Awake()
        {
            Instance = this;
        }
        /// <summary>
        /// Every enemy appears at the same spawn point. nextSpawnTime grows after each one, giving
        /// each enemy a later waitToMoveTimer, so they leave one after another.
        /// </summary>
        public void spawnNewWave() 
        {            
            needNewWave = false;
            
            // At the start of every new wave we also spawn a new focus enemy.
            TowerManager.Instance.initEnemyFocusArrow();
            
            // Delay before the first enemy moves: 3 s normally, or 0.5 s with speedy waves.
            float nextSpawnTime = 3f; 
            if (GameManager.Instance.settingsSpeedyWaves)
            {
                nextSpawnTime = 0.5f; // We give time to properly init object before spawning the new enemies.
            }
            
            Vector3 spawnPosition = new Vector3(0f, -1f, 110f);
            
            // Determine which path to use.
            if (GameManager.Instance.onMapNum == 0)
            {
                // An onMapNum outside 0–4 leaves listUsePath as it was.
                listUsePath = listDungeonPath; // The first map at start of game (Dungeon).
            }
            else if (GameManager.Instance.onMapNum == 1)
            {
                listUsePath = listIslandsPath; // This one is second (Islands).
            }
            else if (GameManager.Instance.onMapNum == 2)
            {
                listUsePath = listTemplePath; // This one is third (Jungle Temple).
            }
            else if (GameManager.Instance.onMapNum == 3)
            {
                listUsePath = listUndeadPath; // This one is fourth (Undead).
            }
            else if (GameManager.Instance.onMapNum == 4)
            {
                listUsePath = listDesertPath; // This one is fifth (Desert).
            }
            
            // Example: wave 27 gives bigLoopNum 2 and typeLoopNum 2, the pirate team. The four
            // teams cycle every 40 waves.
            int bigLoopNum = (GameManager.Instance.onWaveNum - 1) / 10; // Wave 1-10 is 0, Wave 11-20 is 1
            int typeLoopNum = bigLoopNum % 4; // 0-3 for enemy team type.
            
            // Assign correct list type.
            if (typeLoopNum == 0)
            {
                listUseEnemies = listOrcEnemies;
                listUseMiniBosses = listOrcMiniBosses;
                listUseBosses = listOrcBosses;
            }
            else if (typeLoopNum == 1)
            {
                listUseEnemies = listToon1Enemies;
                listUseMiniBosses = listToon1MiniBosses;
                listUseBosses = listToon1Bosses;
            }
            else if (typeLoopNum == 2)
            {
                listUseEnemies = listPirateEnemies;
                listUseMiniBosses = listPirateMiniBosses;
                listUseBosses = listPirateBosses;
            }
            else if (typeLoopNum == 3)
            {
                listUseEnemies = listToon2Enemies;
                listUseMiniBosses = listToon2MiniBosses;
                listUseBosses = listToon2Bosses;
            }
            
            // Spawn new enemy wave.
            int amountToSpawn = 4; // Standard amount is 4, see below for this.
            // Position within the block of ten, from 1 to 10; multiples of ten map to 10 rather
            // than 0.
            int useWaveNum = (GameManager.Instance.onWaveNum % 10);
            if (useWaveNum == 0)
            {
                useWaveNum = 10;
            }
            
            // Wave size is 4, plus the position, plus one per completed block. Wave 27 gives 4 + 7
            // + 2 = 13 and wave 20 gives 4 + 10 + 1 = 15. Only wave 10 itself is cut to 10, since
            // bigLoopNum is 0 there.
            amountToSpawn += useWaveNum;

            if (GameManager.Instance.onWaveNum == 10)
            {
                amountToSpawn = 10;
            }
            
            amountToSpawn += bigLoopNum;

            // The cap rises after waves 600 and 2500. Example: wave 250 would be 4 + 10 + 24 = 38
            // but spawns 20.
            int maxEnemyPerWave = 20;
            if (GameManager.Instance.onWaveNum > 2500)
            {
                maxEnemyPerWave = 30;
            }
            else if (GameManager.Instance.onWaveNum > 600)
            {
                maxEnemyPerWave = 25;
            }

            if (amountToSpawn > maxEnemyPerWave)
            {
                amountToSpawn = maxEnemyPerWave;
            }

            // Assign correct shield type.
            shieldChance = 2 * (GameManager.Instance.onWaveNum / 50);
            
            // Integer division raises the chance by 2 every 50 waves (wave 149 gives 4), reaching
            // the 100 cap at wave 2500. The aura reduction is applied after the cap and can push
            // the value below zero, where getShieldType never grants a shield.
            if (shieldChance > 100)
            {
                shieldChance = 100;
            }
            
            // Defined by Aura of Protection.
            shieldChance -= (GameManager.Instance.auraLvl3 * 2);
            
            // Limits each wave to one boss, mini boss or chest mimic. That enemy comes in addition
            // to the normal enemy of the same iteration, so such waves hold amountToSpawn + 1
            // enemies.
            bool alreadySpawnedSpecialEnemy = false;
            
            for (int i = 0; i < amountToSpawn; i++)
            {
                // Spawn special enemy once past the middle of the wave.
                if (!alreadySpawnedSpecialEnemy)
                {
                    if (useWaveNum == 10) // Every 10th wave we spawn the new boss for the team.
                    {
                        // With 14 to spawn the special enemy appears at i = 8.
                        // alreadySpawnedSpecialEnemy makes it happen only once per wave.
                        if (i > amountToSpawn / 2)
                        {
                            // Random.Range with int arguments excludes the upper bound, so any
                            // index can be picked; an empty boss list makes the indexing throw.
                            int randomBoss = Random.Range(0, listUseBosses.Count); // We get random boss here to spawn.
                            Enemy newEnemy = Instantiate(listUseBosses[randomBoss], spawnPosition, Quaternion.identity);
                            // The special enemy takes the current slot in the timeline, and the
                            // normal enemy of this iteration takes the next one.
                            newEnemy.waitToMoveTimer = nextSpawnTime;
                            nextSpawnTime += getSpawnWaitTime();
                            newEnemy.shieldType = getShieldType();
                            listCurrEnemies.Add(newEnemy);
                            alreadySpawnedSpecialEnemy = true;
                            
                            // Show colored boss bar
                            if (UIManager.Instance.bossRushActive == 0)
                            {
                                // The incoming panel and sound are skipped while a boss rush is
                                // active.
                                UIManager.Instance.bossIncomingPanel.SetActive(true);
                                SoundManager.Instance.playBoss();
                            }
                        }
                    }
                    else if (useWaveNum == 5) // Every 5th wave we spawn one of the mini bosses for the team.
                    {
                        if (i > amountToSpawn / 2)
                        {
                            int randomMiniBoss = Random.Range(0, listUseMiniBosses.Count); // We get random mini boss here to spawn.
                            Enemy newEnemy = Instantiate(listUseMiniBosses[randomMiniBoss], spawnPosition, Quaternion.identity);
                            newEnemy.waitToMoveTimer = nextSpawnTime;
                            nextSpawnTime += getSpawnWaitTime();
                            newEnemy.shieldType = getShieldType();
                            listCurrEnemies.Add(newEnemy);
                            alreadySpawnedSpecialEnemy = true;
                            
                            // Show colored miniboss bar
                            if (UIManager.Instance.bossRushActive == 0)
                            {
                                UIManager.Instance.miniBossIncomingPanel.SetActive(true);
                                SoundManager.Instance.playBoss();
                            }
                        }
                    }
                    else if (useWaveNum == 3 || useWaveNum == 8) // Spawn Chest Mimic on wave 3 & 8 now.
                    {
                        // Waves whose position is 3 or 8 bring one chest mimic past the middle,
                        // timed the same way as the bosses.
                        if (i > amountToSpawn / 2)
                        {
                            Enemy newEnemy = Instantiate(chestMimic, spawnPosition, Quaternion.identity);
                            newEnemy.waitToMoveTimer = nextSpawnTime;
                            nextSpawnTime += getSpawnWaitTime();
                            newEnemy.shieldType = getShieldType();
                            listCurrEnemies.Add(newEnemy);
                            alreadySpawnedSpecialEnemy = true;
                        }
                    }
                }


                // Set up normal enemy.
                int randomEnemy = Random.Range(0, listUseEnemies.Count);
                
                // Every iteration spawns one normal enemy from the team list. isOrcHorde is
                // cleared so it is not treated as a horde spawn.
                Enemy currEnemy = Instantiate(listUseEnemies[randomEnemy], spawnPosition, Quaternion.identity);
                currEnemy.isOrcHorde = false;
                currEnemy.waitToMoveTimer = nextSpawnTime;
                nextSpawnTime += getSpawnWaitTime();
                currEnemy.shieldType = getShieldType();
                listCurrEnemies.Add(currEnemy);
            }
        }
        
        /// <summary>
        /// Rolls 0–99 against shieldChance. On success it returns type 1 to 3 (the upper bound is
        /// excluded); otherwise it returns 0 for no shield. Example: a shieldChance of 10 shields
        /// about one enemy in ten.
        /// </summary>
        public int getShieldType() // 1 - Melee, 2 - Range, 3 - Mage.
        {
            if (Random.Range(0, 100) < shieldChance)
            {
                return Random.Range(1, 4);
            }
            
            return 0;
        }
        /// <summary>
        /// Random gap between consecutive wave spawns: 0.25–2 s normally or 0.15–0.75 s with speedy
        /// waves, cut by 20 % after wave 600 and by 35 % after wave 2500. Example: a 1.5 s roll on
        /// wave 700 becomes 1.2 s.
        /// </summary>
        private float getSpawnWaitTime()
        {
                float waitTime = 1.0f; // One second spawn time in middle of wave.
            
            // Make waves faster if at setting.
            if (GameManager.Instance.settingsSpeedyWaves)
            {
                waitTime = Random.Range(0.15f, 0.75f); 
            }
            else
            {
                waitTime = Random.Range(0.25f, 2f);
            }

            if (GameManager.Instance.onWaveNum > 2500)
            {
                waitTime *= 0.65f;
            }
            else if (GameManager.Instance.onWaveNum > 600)
            {
                waitTime *= 0.8f;
            }

            return waitTime;
        }
        /// <summary>
        /// The wave, horde and challenge blocks are independent, so all three can spawn in the same
        /// frame.
        /// </summary>
        private void Update()
        {
            if (!SceneLoadManager.Instance.gameIsLoaded)
            {
                return;
            }
            
            // This is to prevent enemies spawning when the player gets to page num 3 when they are not yet on the attack page.
            if (DataManager.Instance.onTutNum < 99)
            {
                return;
            }
            
            // Default map assign.
            if (needNewWave && TowerManager.Instance.numActiveTowers > 0)
            {
                // Waves wait until at least one tower is active; needNewWave stays set until then.
                spawnNewWave();
            }
            
            // Orc Horde spawning update.
            if (!UIManager.Instance.gameIsPaused && GameManager.Instance.orcHordeActiveTime > 0)
            {
                // The timer resets to 0 on each spawn but keeps growing while the cap is reached,
                // so an orc appears on the first frame orcsInPlay is below 25 again.
                orcSpawnTimer += Time.deltaTime;
                if (orcSpawnTimer >= 0.33f && orcsInPlay < 25)
                {
                    orcSpawnTimer = 0f;
                    Vector3 spawnPosition = new Vector3(0f, -1f, 110f);
                    // Horde orcs always come from the orc list, whatever team the current wave
                    // uses, and they start moving after 0.1 s.
                    int randomOrc = Random.Range(0, listOrcEnemies.Count); 
                    Enemy currEnemy = Instantiate(listOrcEnemies[randomOrc], spawnPosition, Quaternion.identity);
                    currEnemy.isOrcHorde = true;
                    orcsInPlay++;
                    currEnemy.waitToMoveTimer = 0.1f;
                    currEnemy.shieldType = getShieldType();
                    listCurrEnemies.Add(currEnemy);
                }
            }
            
            // Challenge Map Spawn Update.
            if (!UIManager.Instance.gameIsPaused && UIManager.Instance.challengeMapReadyToSpawn)
            {
                // Uses the same timer pattern as the horde, capped by challengeMapEnemyCount at
                // 30.
                challengeSpawnTimer += Time.deltaTime;
                if (challengeSpawnTimer >= 0.33f && challengeMapEnemyCount < 30)
                {
                    challengeSpawnTimer = 0f;
                    Vector3 spawnPosition = new Vector3(0f, -1f, 110f);
                    int randomEnemy = Random.Range(0, challengeListMonsters.Count); 
                    Enemy currEnemy = Instantiate(challengeListMonsters[randomEnemy], spawnPosition, Quaternion.identity);
                    currEnemy.isChallenge = true;
                    // Path number is 0, 1 or 2, because the int upper bound is excluded.
                    currEnemy.challengePathNum = Random.Range(0, 3);
                    challengeMapEnemyCount++;
                    currEnemy.waitToMoveTimer = 0.1f;
                    
                    // The shield chance here is one percent per 100 highest waves, capped at 10.
                    // Example: statHighestWave 600 gives 600 / 2 / 50 = 6, a 6 % chance.
                    int useChanceNum = GameManager.Instance.statHighestWave / 2 / 50;
                    if (useChanceNum > 10)
                    {
                        useChanceNum = 10;
                    }
                    
                    if (Random.Range(0, 100) < useChanceNum)
                    {
                        currEnemy.shieldType = Random.Range(1, 4);
                    }
                    else
                    {
                        currEnemy.shieldType = 0;
                    }
                    
                    listCurrEnemies.Add(currEnemy);
                    
                    // At highest wave 2500+
                    if (GameManager.Instance.statHighestWave >= 2500)
                    {
                        // Challenge HP compounds with every spawn, by a smaller factor the higher
                        // the best wave reached.
                        challengeEnemyHp *= 1.0175;
                    }
                    // At highest wave 2000 - 2499
                    else if (GameManager.Instance.statHighestWave >= 2000)
                    {
                        challengeEnemyHp *= 1.0185;
                    }
                    // At highest wave 1500 - 1999
                    else if (GameManager.Instance.statHighestWave >= 1500)
                    {
                        challengeEnemyHp *= 1.0196;
                    }
                    // At highest wave 1000 - 1499
                    else if (GameManager.Instance.statHighestWave >= 1000)
                    {
                        challengeEnemyHp *= 1.0205;
                    }
                    // At highest wave 750 - 999
                    else if (GameManager.Instance.statHighestWave >= 750)
                    {
                        challengeEnemyHp *= 1.0215;
                    }
                    // At highest wave 500 - 749
                    else if (GameManager.Instance.statHighestWave >= 500)
                    {
                        challengeEnemyHp *= 1.0225;
                    }
                    // At highest wave 250 - 499
                    else if (GameManager.Instance.statHighestWave >= 250)
                    {
                        challengeEnemyHp *= 1.0235;
                    }
                    // At highest wave 0 - 249
                    else
                    {
                        challengeEnemyHp *= 1.0245;
                    }
                    
                    // Math.Round without a mode rounds halves to even, and the next growth step
                    // starts from the rounded value. Example: 1000 at highest wave 300 becomes
                    // 1023.5, then 1024.
                    challengeEnemyHp = System.Math.Round(challengeEnemyHp, 0);
                    
                    UIManager.Instance.updateWavePanel();
                }
            }
        }
    }
