/*
 * Runs one spawned enemy in a wave-based tower game. Start builds its hit points and speed from
 * the wave number, its role flags, enemy type, settings and global upgrades, rolls armor and
 * skills on late waves, and claims HP bar, shield and UI-follower objects from UIManager pools.
 * Update counts down status timers with game-speed-scaled time and walks the enemy along
 * EnemyManager's waypoints; at the path end it either ends the run or dismisses special enemies.
 * Towers call takeDamage and useSpell, whose helpers reach other enemies through
 * EnemyManager.listCurrEnemies, and death removes the enemy from that shared list, which decides
 * when a wave is complete. Epic and bounty bosses mirror their HP into GameManager so it outlives
 * the object.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// One instance per spawned enemy. Each status flag such as isFrosted or isStunned is paired with a
/// countdown timer that Update lowers with scaled time, and the slowing ones also carry a slow
/// fraction that calcUseMoveSpeed combines into the speed actually used.
/// </summary>
public class Enemy : MonoBehaviour
{
    [Header("General Stats")]
    public int enemyType; //0 normal, 1 tank, 2 speedster, 3 undead
    /// <summary>
    /// Zero or below means dead: takeDamage and Update both return early on it, which keeps a dying
    /// enemy inert during the two-second delay before Destroy.
    /// </summary>
    public double currHp;
    /// <summary>
    /// Set once in Start from the final rounded HP, or taken from GameManager for epic and bounty
    /// bosses; the heal skill restores a fraction of it.
    /// </summary>
    public double maxHp;
    /// <summary>
    /// Start tests these role flags in an if-else chain with miniboss first, so if a prefab set
    /// several of them only the first matching branch would shape its HP and speed, while later
    /// checks such as the death drops use their own order.
    /// </summary>
    public bool isMiniBoss;
    public bool isBoss;
    public bool isChestMimic;
    public bool isEpicBoss;
    public bool isOrcHorde;
    public bool isChallenge;
    public bool isBountyBoss;
    /// <summary>
    /// Chooses listChallengePath1 for 0, listChallengePath2 for 1 and listChallengePath3 for any
    /// other value; read only when isChallenge is set.
    /// </summary>
    public int challengePathNum;
    /// <summary>
    /// Compared with the attacking tower's type: damage splash, skill splash and lightning skip an
    /// enemy whose shieldType equals that type, while the frost, stun and gold-lust splashes skip
    /// shield types 3, 1 and 2 respectively.
    /// </summary>
    public int shieldType;  //none = 0, melee = 1, range = 2, mage = 3    

    [Header("Spawn Stuff")]
    public float waitToMoveTimer;   //wait to start moving
    /// <summary>
    /// Splash, chain and status helpers ignore enemies whose flag is still false, so enemies still
    /// waiting offscreen are never hit by area effects.
    /// </summary>
    public bool isInGameArea;   //has reached its first path
    /// <summary>
    /// Transform of the claimed EnemyUiFollower; damage text and the focus arrow are parented to it
    /// so they track the enemy on screen.
    /// </summary>
    public Transform uiFollower;
    /// <summary>
    /// Speed after every spawn modifier; status slows never change it, they only scale a copy in
    /// calcUseMoveSpeed.
    /// </summary>
    private float baseMoveSpeed;
    /// <summary>
    /// Speed used for movement each frame; recomputed whenever a frost, bleed or lightning slow
    /// starts or ends.
    /// </summary>
    private float useMoveSpeed;

    [Header("Components Stuff")]
    public EnemyShield shieldObject;
    private Animator animator;

    [Header("Walking Stuff")]
    public int onPathNum = 1;   //start at second transform on path, first one is offscreen spawn point

    /// <summary>
    /// Handed to the gold drop at death; Start sets it to 1 and applyGoldLust only ever raises it.
    /// </summary>
    public int goldLustMark;
    public bool isFrosted;
    /// <summary>
    /// Slow fractions in this class remove that share of speed, so 0.3 leaves 70%; calcUseMoveSpeed
    /// multiplies the active ones together.
    /// </summary>
    float frostedSlowAmt;
    float frostedTimer;

    public bool isBleeding;
    /// <summary>
    /// Damage dealt per bleed tick, one tick per full second of scaled time; applyBleed keeps the
    /// larger of the stored and new amounts.
    /// </summary>
    double bleedingDmgAmt;
    float bleedingDmgTimer;
    /// <summary>
    /// Tower credited for bleed ticks and a bleed kill; each applyBleed call replaces it with the
    /// latest caller.
    /// </summary>
    Tower bleedingDmgTower;
    float bleedingSlowAmt;
    float bleedingTimer;

    public bool isStunned;
    float stunnedTimer;

    public bool isLightninged;
    float lightningedSlowAmt;
    float lightningedTimer;

    public bool isConfused;
    float confusedTimer;

    public bool isFrozen;
    float frozenTimer;

    public int armorType;   //none, speedy, robust
    /// <summary>
    /// Count of hits absorbed: while it is above zero a hit removes one point instead of any HP, so
    /// 3 armor takes the next three hits and the fourth does damage.
    /// </summary>
    public int armorHp;
    public int skillNum;   //none, heal ivory, evade gold, speedy, immune jet black, teleport deep blue
    /// <summary>
    /// Lets the heal skill fire once for this enemy object; bounty bosses use
    /// GameManager.bountyBoss1Healed instead so the state survives between spawns.
    /// </summary>
    public bool skillHasHealedYet;
    /// <summary>
    /// Seconds until the next teleport for skill 5; Start seeds it with 2 to 10 seconds on waves
    /// above 2500, or 5 to 12 seconds for bounty bosses.
    /// </summary>
    float skillTeleportTimer;

    /// <summary>
    /// Runs once before the first Update. Order matters: HP and speed are built multiplicatively,
    /// global HP reductions are then applied and rounded into maxHp, epic and bounty bosses
    /// overwrite HP with values held in GameManager, and only then are pooled UI objects claimed
    /// for this enemy.
    /// </summary>
    private void Start()
    {
        // SetParent keeps the world position by default, so the enemy stays where it was spawned
        // while moving under the shared container.
        this.transform.SetParent(EnemyManager.Instance.enemiesParent);

        animator = this.transform.GetComponent<Animator>();

        if(!isChallenge)
        {
            baseMoveSpeed = 2.25f;
            // Speed climbs 0.05 per wave inside each block of ten and wraps: wave 23 gives 23 % 10
            // = 3 and 2.35, wave 30 gives 0 and 2.7, and wave 31 falls back to 2.25.
            int currWaveNumMod = GameManager.Instance.onWaveNum % 10;
            if (currWaveNumMod == 1) baseMoveSpeed = 2.25f;
            else if (currWaveNumMod == 2) baseMoveSpeed = 2.3f;
            else if (currWaveNumMod == 3) baseMoveSpeed = 2.35f;
            else if (currWaveNumMod == 4) baseMoveSpeed = 2.4f;
            else if (currWaveNumMod == 5) baseMoveSpeed = 2.45f;
            else if (currWaveNumMod == 6) baseMoveSpeed = 2.5f;
            else if (currWaveNumMod == 7) baseMoveSpeed = 2.55f;
            else if (currWaveNumMod == 8) baseMoveSpeed = 2.6f;
            else if (currWaveNumMod == 9) baseMoveSpeed = 2.65f;
            else if (currWaveNumMod == 0) baseMoveSpeed = 2.7f;

            // Base HP comes from GameManager and the role branches multiply it; a miniboss with
            // base 1000 has 8000 on wave 15 but 4000 on wave 8, and its speed is reset to 2.25
            // regardless of the wave block.
            currHp = GameManager.Instance.baseEnemyHp;
            if (isMiniBoss)
            {
                if(GameManager.Instance.onWaveNum > 10) currHp *= 8;
                else currHp *= 4;
                
                baseMoveSpeed = 2.25f;
            }
            else if(isBoss)
            {
                if(GameManager.Instance.onWaveNum > 10) currHp *= 15;
                else currHp *= 8;

                baseMoveSpeed = 2.25f;
            }
            else if(isEpicBoss)
            {
                // No HP scaling here because epic boss HP is replaced further down by the value
                // stored in GameManager.
                baseMoveSpeed = 1.75f;
            }
            else if (isChestMimic)
            {
                // Wave 3 chest mimics are weaker and slower than on any other wave: 3x HP at 3.5
                // speed instead of 4x HP at 4 speed.
                if(GameManager.Instance.onWaveNum != 3)
                {
                    currHp *= 4;
                    baseMoveSpeed = 4f;
                }
                else
                {
                    currHp *= 3;
                    baseMoveSpeed = 3.5f;
                }                
            }
            else if(isOrcHorde)
            {
                // Orc horde members trade HP for speed: 70% of base HP and a fixed 3.25 speed.
                currHp *= 0.7f;
                baseMoveSpeed = 3.25f;
            }
            else if (isBountyBoss)
            {
                baseMoveSpeed = 2.0f;
            }

            // Softer start while the player has no prestige: waves 1 to 9 get 70% HP and 90%
            // speed, wave 10 gets 50% HP and 75% speed, later waves are unchanged; a normal wave 5
            // enemy goes from 2.45 to 2.205 speed.
            if(GameManager.Instance.statPrestiges < 1)
            {
                if(GameManager.Instance.onWaveNum < 10)
                {
                    currHp *= 0.7f;
                    baseMoveSpeed *= 0.9f;
                }
                else if (GameManager.Instance.onWaveNum == 10)
                {
                    currHp *= 0.5f;
                    baseMoveSpeed *= 0.75f;
                }
            }            
        }
        else
        {
            // Challenge enemies take their HP from EnemyManager and a flat 3.0 speed, skipping the
            // wave, role and prestige scaling above.
            currHp = EnemyManager.Instance.challengeEnemyHp;
            baseMoveSpeed = 3.0f;
        }

        //enemy type defines enemy type traits. add after all other calculations
        if(enemyType == 1)      //tank
        {
            baseMoveSpeed *= 0.75f;
            currHp *= 1.25f;
        }
        else if(enemyType == 2) //speedster
        {
            baseMoveSpeed *= 1.25f;
            currHp *= 0.75f;
        }
        else if(enemyType == 3) //undead
        {
            baseMoveSpeed *= 1f;
            currHp *= 1f;
        }

        //speedy waves setting further modifies speed
        if (GameManager.Instance.settingsSpeedyWaves)
        {
            // Also multiplicative, so a wave 1 speedster under this setting moves 2.25 × 1.25 ×
            // 1.75 ≈ 4.92.
            baseMoveSpeed *= 1.75f;
        }

        //vary wave movespeed modifier and armor/skills later in the game:
        if(!isChallenge && !isEpicBoss && !isOrcHorde && !isBountyBoss)
        {
            //wave 2500
            if(GameManager.Instance.onWaveNum > 2500)
            {
                baseMoveSpeed *= 1.10f;

                // Integer Range(0, 100) returns 0 to 99, so rolls 0 to 9 give armor type 2 with 5
                // hits (10%), rolls 10 to 34 give type 1 with 3 hits (25%), and the remaining 65%
                // stay unarmored.
                int armorRoll = UnityEngine.Random.Range(0, 100);
                if (armorRoll < 10)
                {
                    armorType = 2;
                    armorHp = 5;
                }
                else if (armorRoll < 35)
                {
                    armorType = 1;
                    armorHp = 3;
                }

                // 33% chance of a skill drawn evenly from 1 to 5, since the integer upper bound is
                // exclusive; skill 3 adds another 25% speed and skill 5 schedules its first
                // teleport 2 to 10 seconds out.
                int skillNumPicker = UnityEngine.Random.Range(0, 100);
                if (skillNumPicker < 33)
                {
                    skillNum = UnityEngine.Random.Range(1, 6);
                    if (skillNum == 3) baseMoveSpeed *= 1.25f;
                    else if (skillNum == 5) skillTeleportTimer = UnityEngine.Random.Range(2.0f, 10.0f);
                }
            }
            //wave 600
            else if(GameManager.Instance.onWaveNum > 600)
            {
                baseMoveSpeed *= 1.05f;

                // Between waves 601 and 2500 only armor type 1 can appear, with a 15% chance.
                int armorRoll = UnityEngine.Random.Range(0, 100);
                if (armorRoll < 15)
                {
                    armorType = 1;
                    armorHp = 3;
                }

                int skillNumPicker = UnityEngine.Random.Range(0, 100);
                if (skillNumPicker < 25)
                {
                    // Range(1, 5) yields 1 to 4, so the teleport skill cannot be rolled at this
                    // tier and skill 3 adds 15% speed instead of 25%.
                    skillNum = UnityEngine.Random.Range(1, 5);
                    if (skillNum == 3) baseMoveSpeed *= 1.15f;
                }
            }
        }                            

        // Starting movement speed with no slows active; later slows are always derived from
        // baseMoveSpeed, never from this value.
        useMoveSpeed = baseMoveSpeed;

        //apply global bonuses:
        currHp *= (1.0f - (GameManager.Instance.auraLvl2 * 0.02f));
        currHp *= (1.0f - (GameManager.Instance.artLvl5 * 0.02f));
        currHp = System.Math.Round(currHp, 0);
        maxHp = currHp;

        if(isEpicBoss)
        {
            // Epic boss HP persists across spawns: takeDamage writes every hit back to epicBossHp,
            // so a returning epic boss keeps its earlier damage and maxHp comes from GameManager's
            // calculation.
            currHp = GameManager.Instance.epicBossHp;
            maxHp = GameManager.Instance.calcEpicBossMaxHp();
        }
        if (isBountyBoss)
        {
            // Bounty bosses work the same way with bountyCurrHp and bountyMaxHp, take their skill
            // from GameManager regardless of wave, and schedule a first teleport 5 to 12 seconds
            // out.
            currHp = GameManager.Instance.bountyCurrHp;
            maxHp = GameManager.Instance.bountyMaxHp;
            skillNum = GameManager.Instance.getBountySkill();
            skillTeleportTimer = UnityEngine.Random.Range(5.0f, 12.0f);
        }

        //bring your own canvas ****
        if (!isBoss && !isMiniBoss && !isChestMimic && !isEpicBoss && !isOrcHorde && !isBountyBoss)
        {
            EnemyHpBar pickedEnemyHpBar = null;
            for (int i = 0; i < UIManager.Instance.enemyHpBarPool.Count; i++)
            {
                if (!UIManager.Instance.enemyHpBarPool[i].gameObject.activeSelf)
                {
                    pickedEnemyHpBar = UIManager.Instance.enemyHpBarPool[i];
                    break;
                }
            }
            if (pickedEnemyHpBar != null)
            {
                pickedEnemyHpBar.thisEnemy = this;
                pickedEnemyHpBar.gameObject.SetActive(true);
            }
        }
        else if(isOrcHorde)
        {
            EnemyHpBar pickedOrcHordeHpBar = null;
            for (int i = 0; i < UIManager.Instance.orcHordeHpBarPool.Count; i++)
            {
                if (!UIManager.Instance.orcHordeHpBarPool[i].gameObject.activeSelf)
                {
                    pickedOrcHordeHpBar = UIManager.Instance.orcHordeHpBarPool[i];
                    break;
                }
            }
            if (pickedOrcHordeHpBar != null)
            {
                pickedOrcHordeHpBar.thisEnemy = this;
                pickedOrcHordeHpBar.gameObject.SetActive(true);
            }
        }
        else if (isEpicBoss)
        {
            EnemyHpBar pickedEpicBossHpBar = UIManager.Instance.enemyHpBarEpicBoss;
            pickedEpicBossHpBar.thisEnemy = this;
            pickedEpicBossHpBar.gameObject.SetActive(true);
        }
        else if(isBountyBoss)
        {
            EnemyHpBar pickedBountyBossHpBar = UIManager.Instance.enemyHpBarBountyBoss;
            pickedBountyBossHpBar.thisEnemy = this;
            pickedBountyBossHpBar.gameObject.SetActive(true);
        }
        else    //boss something
        {
            // Reached by minibosses, bosses and chest mimics, which all use the same single boss
            // bar.
            EnemyHpBar pickedBossHpBar = UIManager.Instance.enemyHpBarBoss;
            pickedBossHpBar.thisEnemy = this;
            pickedBossHpBar.gameObject.SetActive(true);
        }

        //shield?
        if(shieldType == 1)
        {
            EnemyShield pickedEnemyShieldMelee = null;
            for (int i = 0; i < UIManager.Instance.enemyMeleeShieldPool.Count; i++)
            {
                if (!UIManager.Instance.enemyMeleeShieldPool[i].gameObject.activeSelf)
                {
                    pickedEnemyShieldMelee = UIManager.Instance.enemyMeleeShieldPool[i];
                    break;
                }
            }
            if (pickedEnemyShieldMelee != null)
            {
                pickedEnemyShieldMelee.targetEnemy = this;
                pickedEnemyShieldMelee.gameObject.SetActive(true);
                shieldObject = pickedEnemyShieldMelee;
            }
        }
        else if(shieldType == 2)
        {
            EnemyShield pickedEnemyShieldRange = null;
            for (int i = 0; i < UIManager.Instance.enemyRangeShieldPool.Count; i++)
            {
                if (!UIManager.Instance.enemyRangeShieldPool[i].gameObject.activeSelf)
                {
                    pickedEnemyShieldRange = UIManager.Instance.enemyRangeShieldPool[i];
                    break;
                }
            }
            if (pickedEnemyShieldRange != null)
            {
                pickedEnemyShieldRange.targetEnemy = this;
                pickedEnemyShieldRange.gameObject.SetActive(true);
                shieldObject = pickedEnemyShieldRange;
            }
        }
        else if (shieldType == 3)
        {
            EnemyShield pickedEnemyShieldMage = null;
            for (int i = 0; i < UIManager.Instance.enemyMageShieldPool.Count; i++)
            {
                if (!UIManager.Instance.enemyMageShieldPool[i].gameObject.activeSelf)
                {
                    pickedEnemyShieldMage = UIManager.Instance.enemyMageShieldPool[i];
                    break;
                }
            }
            if (pickedEnemyShieldMage != null)
            {
                pickedEnemyShieldMage.targetEnemy = this;
                pickedEnemyShieldMage.gameObject.SetActive(true);
                shieldObject = pickedEnemyShieldMage;
            }
        }

        //uiFollower pool
        EnemyUiFollower pickedEnemyUiFollower = null;
        // Every enemy, boss or not, claims a UI follower; its transform becomes uiFollower, the
        // parent for floating text and the focus arrow.
        for (int i = 0; i < UIManager.Instance.enemyUiFollowerPool.Count; i++)
        {
            if (!UIManager.Instance.enemyUiFollowerPool[i].gameObject.activeSelf)
            {
                pickedEnemyUiFollower = UIManager.Instance.enemyUiFollowerPool[i];
                break;
            }
        }
        if (pickedEnemyUiFollower != null)
        {
            pickedEnemyUiFollower.thisEnemy = this;
            pickedEnemyUiFollower.gameObject.SetActive(true);
            uiFollower = pickedEnemyUiFollower.gameObject.transform;
        }

        // Value 1 is the unmarked baseline that applyGoldLust tests with <= 1 before showing a
        // mark.
        goldLustMark = 1;   //no gold lust please
    }

    /// <summary>
    /// Unity calls this when a mouse press and release both land on this enemy's collider. A click
    /// that is also over any UI element is ignored; otherwise the enemy becomes TowerManager's
    /// focus target and the shared focus arrow moves onto its UI follower, placed higher for
    /// minibosses, bosses, epic and bounty bosses.
    /// </summary>
    private void OnMouseUpAsButton()
    {
        RaycastHit hit;
        // Any physics hit along the mouse ray passes; the collider that was hit is not compared
        // with this enemy.
        if (Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit))
        {
            if (!IsPointerOverUIObject())
            {
                TowerManager.Instance.focusEnemy = this;
                UIManager.Instance.enemyFocusArrow.transform.SetParent(uiFollower);

                if (!isBoss && !isMiniBoss && !isEpicBoss && !isBountyBoss)
                {
                    UIManager.Instance.enemyFocusArrow.transform.localPosition = new Vector3(0f, 45f, 0f);
                }
                else
                {
                    UIManager.Instance.enemyFocusArrow.transform.localPosition = new Vector3(0f, 55f, 0f);
                }

                UIManager.Instance.enemyFocusArrow.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Raycasts through every raycaster registered with the current EventSystem at the mouse
    /// position and reports true on any hit, so any UI graphic under the cursor cancels the enemy
    /// click.
    /// </summary>
    private bool IsPointerOverUIObject()
    {
        //Set up the new Pointer Event based on old code
        PointerEventData eventDataCurrentPosition = new PointerEventData(EventSystem.current);
        //Set the Pointer Event Position to that of the mouse position
        eventDataCurrentPosition.position = new Vector2(Input.mousePosition.x, Input.mousePosition.y);

        //Create a list of Raycast Results
        List<RaycastResult> results = new List<RaycastResult>();

        //Raycast using the Graphics Raycaster we assigned with our EventSystem
        EventSystem.current.RaycastAll(eventDataCurrentPosition, results);

        return results.Count > 0;
    }    

    /// <summary>
    /// Multiplies base speed by (1 − slow) for each active slow and floors the result at 0.33. Base
    /// 2.4 with frost 0.5 and lightning 0.45 gives 2.4 × 0.5 × 0.55 = 0.66; base 1.0 with frost
    /// 0.6, lightning 0.5 and bleed 0.25 gives 0.15, raised to 0.33. Stun and freeze do not enter
    /// here, Update halts movement for them separately.
    /// </summary>
    private float calcUseMoveSpeed()
    {
        float moveSpeed = baseMoveSpeed;

        if(isFrosted)
        {
            moveSpeed *= (1.0f - frostedSlowAmt);
        }

        if(isBleeding)
        {
            moveSpeed *= (1.0f - bleedingSlowAmt);
        }

        if(isLightninged)
        {
            moveSpeed *= (1.0f - lightningedSlowAmt);
        }
        
        if(moveSpeed < 0.33f)
        {
            moveSpeed = 0.33f;
        }
        return moveSpeed;
    }   
    
    /// <summary>
    /// Applies a tower's spell to this enemy. The tower type and ID choose the effect, damage
    /// starts from the tower's getDmg(false) and is scaled per ID, and each effect plays its sound.
    /// Type 1 and 2 give direct hits, damage splash, stuns or gold lust, some IDs only play a
    /// sound, and type 3 gives status effects followed by one speed recompute. The artLvl10 roll
    /// runs after every branch.
    /// </summary>
    public void useSpell(Tower _fromTower)
    {
        int towerType = _fromTower.subClass.towerType;
        int towerID = _fromTower.subClass.towerID;
        double dmg = _fromTower.getDmg(false);

        if (towerType == 1)
        {
            //pow1
            if (towerID == 111)
            {
                //take double damage or no exoknight tree 1
                dmg *= 2.0;
                // Flagged as both initial attack and skill: the initial-attack flag lets
                // takeDamage run its melee splash, though none of the direct-hit IDs here is one
                // of the splash IDs.
                takeDamage(dmg, false, _fromTower, true, true);
                spawnSkillParticles(UIManager.Instance.particlesPowerShot);
                SoundManager.Instance.playPowerShot();
            }
            //pow2
            if (towerID == 112)
            {
                //incendiaryMan 112 no splash, use no exoknight tree 1
                dealSkillSplashDmg(4.0f, dmg, _fromTower);
                spawnSkillParticles(UIManager.Instance.particlesFireExplosion);
                SoundManager.Instance.playFireExplosion();
            }
            //wis2
            if (towerID == 122)
            {
                //applies 1 sec seeingstars
                applyStun(1.0f);
                SoundManager.Instance.playSeeingStars();
            }
            //crt1
            if (towerID == 131)
            {
                //applies 1.5 sec seeingstars
                applyStun(1.5f);
                SoundManager.Instance.playSeeingStars();
            }
            //bsk1
            if (towerID == 141)
            {
                //bakery mime 141 takes 1.5x dmg use no exoknight tree1
                dmg *= 1.5;
                dealSkillSplashDmg(4.0f, dmg, _fromTower);
                spawnSkillParticles(UIManager.Instance.particlesFireExplosion);
                SoundManager.Instance.playFireExplosion();
            }
            //vmp1
            if(towerID == 151)
            {
                //boulder holder 151 takes 3x dmg use no exoknight tree1
                dmg *= 3.0;
                takeDamage(dmg, false, _fromTower, true, true);
                spawnSkillParticles(UIManager.Instance.particlesPowerShot);
                SoundManager.Instance.playPowerShot();
            }
            //vmp2
            if(towerID == 152)
            {
                // applies 2 sec seeingstars
                applyStun(2.0f);
                SoundManager.Instance.playSeeingStars();
            }
            //hn1
            if(towerID == 161)
            {
                //sword chopper 161 takes 4x dmg use no exoknight tree1
                dmg *= 4.0;
                takeDamage(dmg, false, _fromTower, true, true);
                spawnSkillParticles(UIManager.Instance.particlesPowerShot);
                SoundManager.Instance.playPowerShot();
            }
            //hn2
            if(towerID == 162)
            {
                //battle scrasher 162 takes 2x dmg double splash no exoknight tree 1
                dmg *= 2.0;
                dealSkillSplashDmg(4.0f, dmg, _fromTower);
                spawnSkillParticles(UIManager.Instance.particlesFireExplosion);
                SoundManager.Instance.playFireExplosion();
            }
            //thr2
            if(towerID == 172)
            {
                //feared lord 172 takes 2.5x dmg double splash use no exoknight tree 1
                dmg *= 2.5;
                dealSkillSplashDmg(4.0f, dmg, _fromTower);
                spawnSkillParticles(UIManager.Instance.particlesFireExplosion);
                SoundManager.Instance.playFireExplosion();
            }
            //pld2
            if(towerID == 182)
            {
                //stun splash
                applyStunSplash(2.5f, 2.5f);
                SoundManager.Instance.playSeeingStars();
            }
        }
        else if (towerType == 2)
        {
            //rev
            if (towerID == 211)
            {
                //goober finder 211
                applyGoldLust(2);
                SoundManager.Instance.playGoldLust();
            }
            //snd1
            if (towerID == 212)
            {
                //magic hammer 212 1x dmg splash
                dmg *= 1.0;
                dealSkillSplashDmg(4.0f, dmg, _fromTower);
                spawnSkillParticles(UIManager.Instance.particlesExplosiveShot);
                SoundManager.Instance.playExplosiveShot();
            }
            //crd1
            if (towerID == 221)
            {
                //10 log lugger 221 2x dmg armor ignore
                dmg *= 2.0;
                takeDamage(dmg, false, _fromTower, true, true);
                spawnSkillParticles(UIManager.Instance.particlesPierceShot);
                SoundManager.Instance.playPierceShot();
            }
            //crd2
            if(towerID == 222)
            {
                //boa neck 222 stays blank
                SoundManager.Instance.playBounceShot();
            }
            //ten1
            if (towerID == 231)
            {
                //grape drape 231
                applyGoldLust(3);
                SoundManager.Instance.playGoldLust();
            }
            //ten2
            if(towerID == 232)
            {
                //snow ghost 232 3x dmg armor ignore
                dmg *= 3.0;
                takeDamage(dmg, false, _fromTower, true, true);
                spawnSkillParticles(UIManager.Instance.particlesPierceShot);
                SoundManager.Instance.playPierceShot();
            }
            //ban1
            if(towerID == 241)
            {
                //coin king 241 1.5x dmg splash
                dmg *= 1.5;
                dealSkillSplashDmg(4.0f, dmg, _fromTower);
                spawnSkillParticles(UIManager.Instance.particlesExplosiveShot);
                SoundManager.Instance.playExplosiveShot();
            }
            //ban2
            if(towerID == 242)
            {
                //elephant hide 242 blank
                SoundManager.Instance.playBounceShot();
            }
            //exw1
            if (towerID == 251)
            {
                //kiss man 251
                applyGoldLust(4);
                SoundManager.Instance.playGoldLust();
            }
            //exw2
            if (towerID == 252)
            {
                //handygang 252
                SoundManager.Instance.playBounceShot();
            }
            //exs1
            if (towerID == 261)
            {
                //woosh cloud 261 4x dmg armor ignore
                dmg *= 4.0;
                takeDamage(dmg, false, _fromTower, true, true);
                spawnSkillParticles(UIManager.Instance.particlesPierceShot);
                SoundManager.Instance.playPierceShot();
            }
            //exs2
            if (towerID == 262)
            {
                //firefly hunker 262 2x dmg splash
                dmg *= 2.0;
                dealSkillSplashDmg(4.0f, dmg, _fromTower);
                spawnSkillParticles(UIManager.Instance.particlesExplosiveShot);
                SoundManager.Instance.playExplosiveShot();
            }
            //drg1
            if (towerID == 271)
            {
                //faraway finger 271
                SoundManager.Instance.playBounceShot();
            }
            //drg2
            if (towerID == 272)
            {
                //butter all 272
                dmg *= 2.5;
                dealSkillSplashDmg(4.0f, dmg, _fromTower);
                spawnSkillParticles(UIManager.Instance.particlesExplosiveShot);
                SoundManager.Instance.playExplosiveShot();
            }
            //lgd1
            if (towerID == 281)
            {
                //double you 281
                SoundManager.Instance.playBounceShot();
            }
            //lgd2
            if (towerID == 282)
            {
                //why live 282 splash 5 gold 2.5 radius
                applyGoldLustSplash(5, 2.5f);
                SoundManager.Instance.playGoldLust();
            }
        }
        else if (towerType == 3)
        {
            //evk1
            if (towerID == 311)
            {
                //frost man
                applyFrost(0.30f, 3.0f);
                SoundManager.Instance.playFrost();
            }
            //evk2
            if(towerID == 312)
            {
                //rip rack
                dmg *= 0.4f;
                // Bleed per tick is 40% of the tower damage: 1000 damage bleeds 400 each second
                // for 4 seconds with a 10% slow.
                applyBleed(0.10f, dmg, _fromTower, 4.0f);
                SoundManager.Instance.playBleed();
            }
            //eve1
            if (towerID == 321)
            {
                //trojan tricker 
                applyConfuse(2.0f);
                SoundManager.Instance.playConfusion();
            }
            //eve2
            if (towerID == 322)
            {
                //diet plan 
                applyFrost(0.40f, 3.5f);
                SoundManager.Instance.playFrost();
            }
            //etb1
            if (towerID == 331)
            {
                //baby night 
                dmg *= 0.8f;
                // Chains over a 4 unit radius including this enemy: each reached enemy takes 80%
                // damage as skill damage and gets a 2 second lightning status with a 15% slow.
                applyLightning(4.0f, dmg, _fromTower, 2.0f, 0.15f);
                spawnSkillParticles(UIManager.Instance.particlesLightning);
                SoundManager.Instance.playLightning();
            }
            //etb2
            if(towerID == 332)
            {
                //jagged nail
                dmg *= 0.55f;
                applyBleed(0.15f, dmg, _fromTower, 5.0f);
                SoundManager.Instance.playBleed();
            }
            //evs1
            if(towerID == 341)
            {
                //rubix puzzle 
                applyConfuse(3.0f);
                SoundManager.Instance.playConfusion();
            }
            //evs2
            if (towerID == 342)
            {
                //thumb wrestler
                dmg *= 1.2f;
                applyLightning(4.0f, dmg, _fromTower, 2.5f, 0.25f);
                spawnSkillParticles(UIManager.Instance.particlesLightning);
                SoundManager.Instance.playLightning();
            }
            //evd1
            if (towerID == 351)
            {
                //stone fang
                dmg *= 0.75f;
                applyBleed(0.20f, dmg, _fromTower, 6.0f);
                SoundManager.Instance.playBleed();
            }
            //evd2
            if (towerID == 352)
            {
                //wave ester
                dmg *= 1.6f;
                applyLightning(4.0f, dmg, _fromTower, 3.0f, 0.35f);
                spawnSkillParticles(UIManager.Instance.particlesLightning);
                SoundManager.Instance.playLightning();
            }
            //frw1
            if (towerID == 361)
            {
                //jet rooster
                applyFrost(0.50f, 4.0f);
                SoundManager.Instance.playFrost();
            }
            //frw2
            if (towerID == 362)
            {
                //grey wall
                applyConfuse(4.0f);
                SoundManager.Instance.playConfusion();
            }
            //frs1
            if(towerID == 371)
            {
                //rusty knife
                dmg *= 1.0f;
                applyBleed(0.25f, dmg, _fromTower, 7.0f);
                SoundManager.Instance.playBleed();
            }
            //frs2
            if (towerID == 372)
            {
                //sauce pack
                dmg *= 2.0f;
                applyLightning(4.0f, dmg, _fromTower, 3.5f, 0.45f);
                spawnSkillParticles(UIManager.Instance.particlesLightning);
                SoundManager.Instance.playLightning();
            }
            //frd1
            if (towerID == 381)
            {
                //zero stick
                dmg *= 2.5f;
                applyLightning(4.0f, dmg, _fromTower, 4.0f, 0.5f);
                spawnSkillParticles(UIManager.Instance.particlesLightning);
                SoundManager.Instance.playLightning();
            }
            //frd2
            if(towerID == 382)
            {
                //frost ruler
                applyFrostSplash(3.0f, 0.6f, 5.0f);
                SoundManager.Instance.playFrost();
            }

            // A single recompute after any type 3 effect; it is what brings a new bleed slow into
            // effect, since applyBleed stores the slow without recomputing speed.
            useMoveSpeed = calcUseMoveSpeed();
        }

        //apply artLvl10 chance
        int artLvl10Spells = GameManager.Instance.artLvl10;
        // artLvl10 acts as a percent chance: a value of 15 succeeds when the 0 to 99 roll is below
        // 15. On success the casting tower's spell cooldown timer is set to 2 seconds.
        if ((artLvl10Spells > 0) && UnityEngine.Random.Range(0, 100) < artLvl10Spells)
        {
            _fromTower.spellCooldownTimer = 2.0f;
        }
    }

    /// <summary>
    /// Applies one hit and is the only path to death. Order: return if already dead, evade roll,
    /// skill immunity, hit or crit sound, optional mage stun, boss damage bonus, HP loss unless
    /// armor absorbs it, melee splash, particles, floating text, armor decrement, then death
    /// handling. Called by towers, the splash and chain helpers, and bleed ticks in Update.
    /// </summary>
    public void takeDamage(double _dmg, bool _isCrit, Tower _fromTower, bool _initAttack, bool _fromSkill)
    {
        // Stops repeat deaths during the destroy delay and when splash loops still find an enemy
        // already at zero.
        if (currHp <= 0) return;

        //evade effect
        if(skillNum == 2)     //evade gold
        {
            // 20% evade per hit, 33% on waves above 2500 except for bounty bosses; an evaded hit
            // uses no armor and ends before any sound or effect.
            int evadeChance = 20;
            if(GameManager.Instance.onWaveNum > 2500 && !isBountyBoss) evadeChance = 33;

            if (UnityEngine.Random.Range(0, 100) < evadeChance)
            {
                Text pickedDmgText = null;
                for (int i = 0; i < UIManager.Instance.dmgTextPool.Count; i++)
                {
                    if (!UIManager.Instance.dmgTextPool[i].gameObject.activeSelf)
                    {
                        pickedDmgText = UIManager.Instance.dmgTextPool[i];
                        break;
                    }
                }
                if (pickedDmgText != null)
                {
                    // Position is zeroed before SetParent with worldPositionStays false, so the
                    // text starts at the follower's own origin.
                    pickedDmgText.transform.position = new Vector3(0f, 0f, 0f);
                    pickedDmgText.fontSize = 18;
                    pickedDmgText.color = UIManager.colorPuke;
                    pickedDmgText.text = "evaded";

                    pickedDmgText.transform.SetParent(uiFollower, false);
                    pickedDmgText.gameObject.SetActive(true);
                }
                return;         //gg or whatever
            }
        }

        if(skillNum == 4)   //immune jet black quicksilver
        {
            // Immunity only covers hits flagged as skill damage; plain tower attacks still land on
            // these enemies.
            if (_fromSkill)
            {
                showSpellImmuneText(this);
                return;
            }
        }

        // Crit sound and the crit counter only count when no armor is left; an armored crit plays
        // the ordinary hit sound.
        if (_isCrit && armorHp <= 0) { SoundManager.Instance.playCrit(); GameManager.Instance.statCritHits++; GameManager.Instance.checkMissionCompletion(); }
        else SoundManager.Instance.playHit();

        int fromTowerType = 0;
        int fromTowerID = 0;
        // With no tower both stay 0, which matches no splash, particle-type or mission branch
        // below.
        if(_fromTower != null)
        {
            fromTowerType = _fromTower.subClass.towerType;
            fromTowerID = _fromTower.subClass.towerID;
        }        

        //apply exoticMage stuns
        if (TowerManager.Instance.exoticMage.onPlaceNum > 0)
        {
            //exoticMage2OnDmg
            if (fromTowerType == 3)
            {
                //eXt3 chance to apply stun on dmg effect
                if (UnityEngine.Random.Range(0, 100) < GameManager.Instance.exotic3Tree6)
                {
                    applyStun(1.0f);
                    SoundManager.Instance.playSeeingStars();
                }
            }
        }

        //gg8 permanent dmg taken bonus mod
        if(isMiniBoss || isBoss || isEpicBoss || isBountyBoss)
        {
            // Boss-type enemies take 5% more per generalTree4 level, so level 4 turns 1000 into
            // 1200; the melee splash below uses this raised value.
            float bossDmgTakenMod = 1f + (GameManager.Instance.generalTree4 * 0.05f);
            _dmg *= bossDmgTakenMod;
        }

        // Armor absorbs the whole hit: HP only changes at zero armor, and armorHp drops after the
        // floating text is chosen so the text still shows "-armor" for the absorbed hit.
        if(armorHp == 0)
        {
            currHp -= _dmg;
        }        
        // Mirrors boss HP into GameManager after every hit so it survives despawn and the next
        // Start picks it up.
        if (isEpicBoss)
        {
            GameManager.Instance.epicBossHp = currHp;
        }
        else if (isBountyBoss)
        {
            GameManager.Instance.bountyCurrHp = currHp;
        }

        //apply melee splash
        if (_initAttack && _fromTower != null)
        {
            // Only direct melee hits splash, and only for the five IDs below; splash damage calls
            // takeDamage with initial attack false, so it never chains. ID 121 hitting for 1000
            // deals 250 to every other enemy within 2 units, ID 181 deals 750 within 2.75.
            if (_fromTower.subClass.towerType == 1)
            {
                float splashRad = 0.0f;
                double splashDmg = _dmg;
                if (fromTowerID == 121)
                {
                    splashRad = 2.0f;
                    splashDmg *= 0.25;
                    dealSplashDmg(splashRad, splashDmg, _fromTower);
                }
                else if (fromTowerID == 132)
                {
                    splashRad = 2.25f;
                    splashDmg *= 0.33f;
                    dealSplashDmg(splashRad, splashDmg, _fromTower);
                }
                else if (fromTowerID == 142)
                {
                    splashRad = 2.50f;
                    splashDmg *= 0.40f;
                    dealSplashDmg(splashRad, splashDmg, _fromTower);
                }
                else if (fromTowerID == 171)
                {
                    splashRad = 2.75f;
                    splashDmg *= 0.50;
                    dealSplashDmg(splashRad, splashDmg, _fromTower);
                }
                else if (fromTowerID == 181)
                {
                    splashRad = 2.75f;
                    splashDmg *= 0.75;
                    dealSplashDmg(splashRad, splashDmg, _fromTower);
                }
            }
        }

        // Non-crits take a blood effect; crits take one from the crit pool of the tower's type.
        // When every effect in the pool is active no particle plays.
        ParticleSystem pickedBlood = null;
        
        if(!_isCrit)
        {
            for (int i = 0; i < UIManager.Instance.bloodPool.Count; i++)
            {
                if (!UIManager.Instance.bloodPool[i].gameObject.activeSelf)
                {
                    pickedBlood = UIManager.Instance.bloodPool[i];
                    break;
                }
            }
        }
        else    //use crit particles instead
        {
            if (_fromTower.subClass.towerType == 1)     //melee
            {
                for (int i = 0; i < UIManager.Instance.meleeCritPool.Count; i++)
                {
                    if (!UIManager.Instance.meleeCritPool[i].gameObject.activeSelf)
                    {
                        pickedBlood = UIManager.Instance.meleeCritPool[i];
                        break;
                    }
                }
            }
            else if (_fromTower.subClass.towerType == 2)     //range
            {
                for (int i = 0; i < UIManager.Instance.rangeCritPool.Count; i++)
                {
                    if (!UIManager.Instance.rangeCritPool[i].gameObject.activeSelf)
                    {
                        pickedBlood = UIManager.Instance.rangeCritPool[i];
                        break;
                    }
                }
            }
            else if (_fromTower.subClass.towerType == 3)     //mage
            {
                for (int i = 0; i < UIManager.Instance.mageCritPool.Count; i++)
                {
                    if (!UIManager.Instance.mageCritPool[i].gameObject.activeSelf)
                    {
                        pickedBlood = UIManager.Instance.mageCritPool[i];
                        break;
                    }
                }
            }
        }        

        if (pickedBlood != null)
        {
            pickedBlood.transform.position = (this.transform.position + new Vector3(0f, 0.5f, 0f));
            pickedBlood.gameObject.SetActive(true);
            pickedBlood.Play();
        }

        Text pickedDmgTextSmall = null;
        for (int i = 0; i < UIManager.Instance.dmgTextPool.Count; i++)
        {
            if (!UIManager.Instance.dmgTextPool[i].gameObject.activeSelf)
            {
                pickedDmgTextSmall = UIManager.Instance.dmgTextPool[i];
                break;
            }
        }
        if(pickedDmgTextSmall != null)
        {
            pickedDmgTextSmall.transform.position = new Vector3(0f, 0f, 0f); 
            // Text styles: crits large yellow, skill hits cyan, plain hits white, and any hit
            // while armored shows "-armor" instead of a number.
            if(armorHp == 0)
            {
                if (_isCrit)
                {
                    pickedDmgTextSmall.fontSize = 28;
                    pickedDmgTextSmall.color = Color.yellow;
                }
                else
                {
                    if (_fromSkill)
                    {
                        pickedDmgTextSmall.fontSize = 24;
                        pickedDmgTextSmall.color = Color.cyan;
                    }
                    else
                    {
                        pickedDmgTextSmall.fontSize = 20;
                        pickedDmgTextSmall.color = Color.white;
                    }
                }

                // Damage is shown with no decimals and run through UIManager's number formatter.
                pickedDmgTextSmall.text = "-" + UIManager.Instance.convertNumberFormat(_dmg.ToString("0"));
            }
            else
            {
                pickedDmgTextSmall.fontSize = 18;
                pickedDmgTextSmall.color = UIManager.colorPuke;
                pickedDmgTextSmall.text = "-armor";
            }            

            pickedDmgTextSmall.transform.SetParent(uiFollower, false);
            pickedDmgTextSmall.gameObject.SetActive(true);
        }

        if(armorHp > 0)
        {
            armorHp--;
        }

        //check dead
        if (currHp <= 0)
        {
            // Clamped to zero so HP bars and the skill heal start from a clean value.
            currHp = 0;

            //check heal skill:
            if(skillNum == 1)
            {
                if(!isBountyBoss)
                {
                    if (!skillHasHealedYet)
                    {
                        if (GameManager.Instance.onWaveNum > 2500)
                        {
                            currHp = maxHp;
                        }
                        else if (GameManager.Instance.onWaveNum > 600)
                        {
                            currHp = maxHp * 0.5f;
                            currHp = Math.Round(currHp, 0);
                        }
                        GameObject pickedSkillHeal = UIManager.Instance.getPoolObject(UIManager.Instance.enemySkillHealPool);
                        if (pickedSkillHeal != null)
                        {
                            pickedSkillHeal.transform.position = (this.transform.position + new Vector3(0f, 0.5f, 0f));
                            pickedSkillHeal.SetActive(true);
                        }
                        skillHasHealedYet = true;
                        return;     //no defeat on this
                    }
                }
                else
                {
                    if (!GameManager.Instance.bountyBoss1Healed)
                    {
                        currHp = maxHp * 0.5f;
                        currHp = Math.Round(currHp, 0);
                        GameObject pickedSkillHeal = UIManager.Instance.getPoolObject(UIManager.Instance.enemySkillHealPool);
                        if (pickedSkillHeal != null)
                        {
                            pickedSkillHeal.transform.position = (this.transform.position + new Vector3(0f, 0.5f, 0f));
                            pickedSkillHeal.SetActive(true);
                        }
                        GameManager.Instance.bountyBoss1Healed = true;
                        GameManager.Instance.bountyCurrHp = currHp;
                        return;     //no defeat on this
                    }
                }
            }

            // From here the enemy is dead: Die animation, death sound and a kill for the tower
            // when one is known.
            animator.Play("Die");
            SoundManager.Instance.playDeath();
            
            if(_fromTower != null)
            {
                _fromTower.statKills++;
            }

            // Clears the focus arrow if this enemy was the focused target.
            if(this == TowerManager.Instance.focusEnemy)
            {
                TowerManager.Instance.initEnemyFocusArrow();
            }

            // Removed before the drops and counters so that the wave-complete test at the end sees
            // the true number of enemies left.
            EnemyManager.Instance.listCurrEnemies.Remove(this);

            // Each boss role has one chest object rather than a pool; it is moved here, given the
            // killer's tower type, role flags, gold-lust mark and shield type, then activated.
            if(isMiniBoss)
            {
                GoldDrop pickedChestDropSmall = UIManager.Instance.chestDropSmall;
                pickedChestDropSmall.transform.position = (this.transform.position);
                pickedChestDropSmall.fromTowerType = fromTowerType;
                pickedChestDropSmall.isMiniBoss = true;
                pickedChestDropSmall.isBoss = false;
                pickedChestDropSmall.isChestMimic = false;
                pickedChestDropSmall.isEpicBoss = false;
                pickedChestDropSmall.isOrcHorde = false;
                pickedChestDropSmall.goldLustMark = goldLustMark;
                pickedChestDropSmall.shieldType = shieldType;
                pickedChestDropSmall.gameObject.SetActive(true);
                
                GameManager.Instance.statMiniBossesKilled++;

                //track mission
                if (GameManager.Instance.m4Num == 2) GameManager.Instance.m4CurrVal += 1;
                else if (GameManager.Instance.m5Num == 2) GameManager.Instance.m5CurrVal += 1;
                else if (GameManager.Instance.m6Num == 2) GameManager.Instance.m6CurrVal += 1;
            }
            else if (isBoss)
            {
                GoldDrop pickedChestDropBig = UIManager.Instance.chestDropBig;
                pickedChestDropBig.transform.position = (this.transform.position);
                pickedChestDropBig.fromTowerType = fromTowerType;
                pickedChestDropBig.isMiniBoss = false;
                pickedChestDropBig.isBoss = true;
                pickedChestDropBig.isChestMimic = false;
                pickedChestDropBig.isEpicBoss = false;
                pickedChestDropBig.isOrcHorde = false;
                pickedChestDropBig.goldLustMark = goldLustMark;
                pickedChestDropBig.shieldType = shieldType;
                pickedChestDropBig.gameObject.SetActive(true);

                GameManager.Instance.statBossesKilled++;

                //track mission
                if (GameManager.Instance.m7Num == 2) GameManager.Instance.m7CurrVal += 1;
                else if (GameManager.Instance.m8Num == 2) GameManager.Instance.m8CurrVal += 1;
                else if (GameManager.Instance.m9Num == 2) GameManager.Instance.m9CurrVal += 1;
            }
            else if (isChestMimic)
            {
                GoldDrop pickedChestDropMedium= UIManager.Instance.chestDropMedium;
                pickedChestDropMedium.transform.position = (this.transform.position);
                pickedChestDropMedium.fromTowerType = fromTowerType;
                pickedChestDropMedium.isMiniBoss = false;
                pickedChestDropMedium.isBoss = false;
                pickedChestDropMedium.isChestMimic = true;
                pickedChestDropMedium.isEpicBoss = false;
                pickedChestDropMedium.isOrcHorde = false;
                pickedChestDropMedium.goldLustMark = goldLustMark;
                pickedChestDropMedium.shieldType = shieldType;
                pickedChestDropMedium.gameObject.SetActive(true);
                
                GameManager.Instance.statChestsKilled++;

                //track mission
                if (GameManager.Instance.m1Num == 5) GameManager.Instance.m1CurrVal += 1;
                else if (GameManager.Instance.m2Num == 5) GameManager.Instance.m2CurrVal += 1;
                else if (GameManager.Instance.m3Num == 5) GameManager.Instance.m3CurrVal += 1;
            }
            else if (isEpicBoss)
            {
                GoldDrop pickedChestDropHuge = UIManager.Instance.chestDropHuge;
                pickedChestDropHuge.transform.position = (this.transform.position);
                pickedChestDropHuge.fromTowerType = fromTowerType;
                pickedChestDropHuge.isMiniBoss = false;
                pickedChestDropHuge.isBoss = false;
                pickedChestDropHuge.isChestMimic = false;
                pickedChestDropHuge.isEpicBoss = true;
                pickedChestDropHuge.isOrcHorde = false;
                pickedChestDropHuge.goldLustMark = goldLustMark;
                pickedChestDropHuge.shieldType = shieldType;
                pickedChestDropHuge.gameObject.SetActive(true);

                GameManager.Instance.statEpicBossesKilled++;
                GameManager.Instance.leadEpicBossKills++;

                //rgen next epic boss
                GameManager.Instance.epicBossHp = GameManager.Instance.calcEpicBossMaxHp();
                GameManager.Instance.epicBossNum += 1;
                if (GameManager.Instance.epicBossNum >= 6) {
                    GameManager.Instance.epicBossNum = 0;
                }

                //track mission
                if (GameManager.Instance.m4Num == 6) GameManager.Instance.m4CurrVal += 1;
                else if (GameManager.Instance.m5Num == 6) GameManager.Instance.m5CurrVal += 1;
                else if (GameManager.Instance.m6Num == 6) GameManager.Instance.m6CurrVal += 1;
            }
            else if(isBountyBoss)
            {
                //bounty particles - 

                UIManager.Instance.spDropPuff.transform.position = (this.transform.position + new Vector3(0f, 0.5f, 0f));
                UIManager.Instance.spDropPuff.SetActive(true);
                UIManager.Instance.spDropGlow.transform.position = (this.transform.position + new Vector3(0f, 0.5f, 0f));
                UIManager.Instance.spDropGlow.SetActive(true);

                // Grants 1 + generalTree7 of resSps, asks GameManager for a new bounty and clears
                // the spawned flag so another can appear.
                GameManager.Instance.resSps += 1 + GameManager.Instance.generalTree7;
                GameManager.Instance.getNewBounty();
                GameManager.Instance.bountyIsSpawned = false;
            }
            else        //normal enemy
            {
                // Regular and orc enemies take the first free gold drop; none is dropped when all
                // are active.
                if(!isChallenge)        //challenge enemies don't drop gold
                {
                    GoldDrop pickedGoldDrop = null;
                    for (int i = 0; i < UIManager.Instance.goldDropPool.Count; i++)
                    {
                        if (!UIManager.Instance.goldDropPool[i].gameObject.activeSelf)
                        {
                            pickedGoldDrop = UIManager.Instance.goldDropPool[i];
                            break;
                        }
                    }

                    if (pickedGoldDrop != null)
                    {
                        pickedGoldDrop.transform.position = (this.transform.position + new Vector3(0f, 0.5f, 0f));
                        pickedGoldDrop.fromTowerType = fromTowerType;
                        pickedGoldDrop.isMiniBoss = false;
                        pickedGoldDrop.isBoss = false;
                        pickedGoldDrop.isChestMimic = false;
                        pickedGoldDrop.isEpicBoss = false;
                        pickedGoldDrop.isOrcHorde = isOrcHorde;
                        pickedGoldDrop.goldLustMark = goldLustMark;
                        pickedGoldDrop.shieldType = shieldType;
                        pickedGoldDrop.gameObject.SetActive(true);
                    }
                }                

                //track mission
                GameManager.Instance.statEnemiesKilled++;
                GameManager.Instance.leadEnemiesKilled++;
                if (isOrcHorde)
                {
                    // Keeps EnemyManager's live orc count in step; the path-end exit lowers it
                    // too.
                    EnemyManager.Instance.orcsInPlay--;
                    GameManager.Instance.statOrcHordeKills++;
                    GameManager.Instance.leadOrcHordeKills++;
                    if (GameManager.Instance.m1Num == 7) GameManager.Instance.m1CurrVal += 1;
                    else if (GameManager.Instance.m2Num == 7) GameManager.Instance.m2CurrVal += 1;
                    else if (GameManager.Instance.m3Num == 7) GameManager.Instance.m3CurrVal += 1;
                }
                if(isChallenge)
                {
                    // Challenge kills lower the remaining challenge enemy count and raise the
                    // challenge kill tally.
                    EnemyManager.Instance.challengeMapEnemyCount--;
                    EnemyManager.Instance.challengeKills++;
                }

                //tournament: kill enemy
                if(GameManager.Instance.tournActive && GameManager.Instance.tournOnType == 3)
                {
                    GameManager.Instance.tournScore++;
                }

                // Every regular kill counts for mission number 1, then per killer type for numbers
                // 2, 3 and 4, and skill kills for number 1 in the m7 to m9 group.
                if (GameManager.Instance.m1Num == 1) GameManager.Instance.m1CurrVal += 1;
                else if (GameManager.Instance.m2Num == 1) GameManager.Instance.m2CurrVal += 1;
                else if (GameManager.Instance.m3Num == 1) GameManager.Instance.m3CurrVal += 1;
                if (fromTowerType == 1)
                {
                    if (GameManager.Instance.m1Num == 2) GameManager.Instance.m1CurrVal += 1;
                    else if (GameManager.Instance.m2Num == 2) GameManager.Instance.m2CurrVal += 1;
                    else if (GameManager.Instance.m3Num == 2) GameManager.Instance.m3CurrVal += 1;
                }
                if (fromTowerType == 2)
                {
                    if (GameManager.Instance.m1Num == 3) GameManager.Instance.m1CurrVal += 1;
                    else if (GameManager.Instance.m2Num == 3) GameManager.Instance.m2CurrVal += 1;
                    else if (GameManager.Instance.m3Num == 3) GameManager.Instance.m3CurrVal += 1;
                }
                if (fromTowerType == 3)
                {
                    if (GameManager.Instance.m1Num == 4) GameManager.Instance.m1CurrVal += 1;
                    else if (GameManager.Instance.m2Num == 4) GameManager.Instance.m2CurrVal += 1;
                    else if (GameManager.Instance.m3Num == 4) GameManager.Instance.m3CurrVal += 1;
                }
                if (_fromSkill)
                {
                    if (GameManager.Instance.m7Num == 1) GameManager.Instance.m7CurrVal += 1;
                    else if (GameManager.Instance.m8Num == 1) GameManager.Instance.m8CurrVal += 1;
                    else if (GameManager.Instance.m9Num == 1) GameManager.Instance.m9CurrVal += 1;
                }
            }

            GameManager.Instance.checkMissionCompletion();

            //check for WaveComplete
            if (!UIManager.Instance.isLoadingChallengeMap && !UIManager.Instance.isPlayingChallengeMap && EnemyManager.Instance.listCurrEnemies.Count == 0)
            {
                GameManager.Instance.completedWave();
            }

            // The two-second delay leaves time for the Die animation; with currHp at zero Update
            // and takeDamage stay idle meanwhile.
            Destroy(this.gameObject, 2.0f);
        }
    }

    /// <summary>
    /// Takes the enemy as a parameter so lightning can show the text over a neighbour instead of
    /// this enemy.
    /// </summary>
    public void showSpellImmuneText(Enemy thisEnemy)
    {
        Text pickedDmgTextSmall = null;
        for (int i = 0; i < UIManager.Instance.dmgTextPool.Count; i++)
        {
            if (!UIManager.Instance.dmgTextPool[i].gameObject.activeSelf)
            {
                pickedDmgTextSmall = UIManager.Instance.dmgTextPool[i];
                break;
            }
        }
        if (pickedDmgTextSmall != null)
        {
            pickedDmgTextSmall.transform.position = new Vector3(0f, 0f, 0f);
            pickedDmgTextSmall.fontSize = 18;
            pickedDmgTextSmall.color = UIManager.colorPuke;
            pickedDmgTextSmall.text = "immune";

            pickedDmgTextSmall.transform.SetParent(thisEnemy.uiFollower, false);
            pickedDmgTextSmall.gameObject.SetActive(true);
        }
    }

    //melee, bow, hammer
    private void dealSplashDmg(float _radius, double _dmg, Tower _fromTower)
    {
        // Counts down because takeDamage removes an enemy from listCurrEnemies when it dies;
        // removing entry i only shifts entries already visited. Excludes this enemy, dead ones,
        // those not yet on the path and those shielded against the tower type; distance is the
        // full 3D length.
        for (int i = EnemyManager.Instance.listCurrEnemies.Count - 1; i >= 0; i--)
        {
            Enemy checkEnemy = EnemyManager.Instance.listCurrEnemies[i];
            if(checkEnemy != this && checkEnemy.currHp > 0 && checkEnemy.isInGameArea && _fromTower.subClass.towerType != checkEnemy.shieldType)
            {
                if((checkEnemy.transform.position - this.transform.position).magnitude <= _radius)
                {
                    checkEnemy.takeDamage(_dmg, false, _fromTower, false, false);
                }
            }
        }
    }

    //combined version
    private void dealSkillSplashDmg(float _radius, double _dmg, Tower _fromTower)
    {
        // Same loop as dealSplashDmg but includes this enemy and flags hits as skill damage, so
        // immune enemies block it and skill-kill missions count it.
        for (int i = EnemyManager.Instance.listCurrEnemies.Count - 1; i >= 0; i--)
        {
            Enemy checkEnemy = EnemyManager.Instance.listCurrEnemies[i];
            if (checkEnemy.currHp > 0 && checkEnemy.isInGameArea && _fromTower.subClass.towerType != checkEnemy.shieldType)
            {
                if ((checkEnemy.transform.position - this.transform.position).magnitude <= _radius)
                {
                    checkEnemy.takeDamage(_dmg, false, _fromTower, false, true);
                }
            }
        }
    }

    private void spawnSkillParticles(List<GameObject> _thisPool)
    {
        // The pooled effect is placed one unit above the enemy; nothing plays if the pool has no
        // free object.
        GameObject pickedParticle = UIManager.Instance.getPoolObject(_thisPool);

        if (pickedParticle != null)
        {
            pickedParticle.transform.position = (this.transform.position + new Vector3(0f, 1f, 0f));
            pickedParticle.SetActive(true);
        }
    }

    //frost, bleed, confuse, lightning, stun
    public void applyFrost(float _slowAmt, float _time)
    {
        // Skill 4 blocks frost and shows "immune" instead.
        if(skillNum == 4)   //can't apply cold? jet black quicksilver
        {
            showSpellImmuneText(this);
            return;
        }

        // The frost icon is claimed only on the first frost, so repeats do not stack icons.
        if (!isFrosted)
        {
            StatusEffectFollower pickedFrostFollower = null;
            for (int i = 0; i < UIManager.Instance.frostPool.Count; i++)
            {
                if (!UIManager.Instance.frostPool[i].gameObject.activeSelf)
                {
                    pickedFrostFollower = UIManager.Instance.frostPool[i];
                    break;
                }
            }
            if (pickedFrostFollower != null)
            {
                pickedFrostFollower.targetEnemy = this;
                pickedFrostFollower.gameObject.SetActive(true);
            }
        }

        isFrosted = true;
        // The timer takes the newest duration as given, while the slow only rises to the larger of
        // the stored and new amounts; speed is recomputed at once.
        frostedTimer = _time;

        if(frostedSlowAmt < _slowAmt)
        {
            frostedSlowAmt = _slowAmt;
        }
        useMoveSpeed = calcUseMoveSpeed();
    }

    private void applyFrostSplash(float _radius, float _slowAmt, float _time)
    {
        for (int i = EnemyManager.Instance.listCurrEnemies.Count - 1; i >= 0; i--)
        {
            Enemy checkEnemy = EnemyManager.Instance.listCurrEnemies[i];
            // Skips mage-shielded enemies; each reached enemy runs its own applyFrost, so immune
            // enemies show their own text.
            if (checkEnemy.currHp > 0 && checkEnemy.isInGameArea && checkEnemy.shieldType != 3)
            {
                if ((checkEnemy.transform.position - this.transform.position).magnitude <= _radius)
                {
                    checkEnemy.applyFrost(_slowAmt, _time);
                }
            }
        }
    }

    private void applyBleed(float _slowAmt, double _dmgAmt, Tower _fromTower, float _time)
    {
        // Skill 4 blocks bleed as well; nothing is stored for an immune enemy.
        if (skillNum == 4) //can't apply bleed either
        {
            showSpellImmuneText(this);
            return;
        }

        if (!isBleeding)
        {
            StatusEffectFollower pickedBleedFollower = null;
            for (int i = 0; i < UIManager.Instance.bleedPool.Count; i++)
            {
                if (!UIManager.Instance.bleedPool[i].gameObject.activeSelf)
                {
                    pickedBleedFollower = UIManager.Instance.bleedPool[i];
                    break;
                }
            }
            if (pickedBleedFollower != null)
            {
                pickedBleedFollower.targetEnemy = this;
                pickedBleedFollower.gameObject.SetActive(true);
            }
        }

        isBleeding = true;
        // Timer takes the newest duration and the source tower is replaced, while slow and tick
        // damage keep the larger values.
        bleedingTimer = _time;
        bleedingDmgTower = _fromTower;

        if(bleedingSlowAmt < _slowAmt)
        {
            bleedingSlowAmt = _slowAmt;
        }

        if(bleedingDmgAmt < _dmgAmt)
        {
            bleedingDmgAmt = _dmgAmt;
        }
    }

    private void applyStun(float _stunTime)
    {
        if(skillNum == 4)   //no stunning this guy either
        {
            showSpellImmuneText(this);
            return;
        }

        // One stun-style icon covers stun, confusion and lightning, so a follower is claimed only
        // when none of the three is active.
        if (!isStunned && !isConfused && !isLightninged)
        {
            StunEffectFollower pickedStunFollower = null;
            for (int i = 0; i < UIManager.Instance.stunPool.Count; i++)
            {
                if (!UIManager.Instance.stunPool[i].gameObject.activeSelf)
                {
                    pickedStunFollower = UIManager.Instance.stunPool[i];
                    break;
                }
            }
            if (pickedStunFollower != null)
            {
                pickedStunFollower.targetEnemy = this;
                pickedStunFollower.gameObject.SetActive(true);
            }
        }

        isStunned = true;

        // Keeps the longer stun: 1.5 s remaining plus a new 1 s stun stays at 1.5 s.
        if (_stunTime > stunnedTimer)
        {
            stunnedTimer = _stunTime;
        }
    }

    private void applyStunSplash(float _stunTime, float _radius)
    {
        for (int i = EnemyManager.Instance.listCurrEnemies.Count - 1; i >= 0; i--)
        {
            Enemy checkEnemy = EnemyManager.Instance.listCurrEnemies[i];
            // Skips melee-shielded enemies; each reached enemy runs its own applyStun with its own
            // immunity check.
            if (checkEnemy.currHp > 0 && checkEnemy.isInGameArea && checkEnemy.shieldType != 1)
            {
                if ((checkEnemy.transform.position - this.transform.position).magnitude <= _radius)
                {
                    checkEnemy.applyStun(_stunTime);
                }
            }
        }
    }

    private void applyGoldLust(int _goldAmt)
    {
        if(skillNum == 4)    //cant evade jet black quicksilver either
        {
            showSpellImmuneText(this);
            return;
        }

        // The mark visual is claimed only while the value is at the baseline of 1, so only the
        // first lust on an enemy shows a mark.
        if(goldLustMark <= 1)
        {
            GoldLustMark pickedGoldLustMark = null;
            for (int i = 0; i < UIManager.Instance.goldLustMarkPool.Count; i++)
            {
                if (!UIManager.Instance.goldLustMarkPool[i].gameObject.activeSelf)
                {
                    pickedGoldLustMark = UIManager.Instance.goldLustMarkPool[i];
                    break;
                }
            }
            if (pickedGoldLustMark != null)
            {
                pickedGoldLustMark.targetEnemy = this;
                pickedGoldLustMark.gameObject.SetActive(true);
            }
        }

        // Keeps the largest amount applied: 2, then 4, then 3 leaves 4 for the gold drop.
        if (_goldAmt > goldLustMark)
        {
            goldLustMark = _goldAmt;
        }
    }

    private void applyGoldLustSplash(int _goldAmt, float _radius)
    {
        for (int i = EnemyManager.Instance.listCurrEnemies.Count - 1; i >= 0; i--)
        {
            Enemy checkEnemy = EnemyManager.Instance.listCurrEnemies[i];
            // Skips range-shielded enemies and includes this enemy when it is in range.
            if (checkEnemy.currHp > 0 && checkEnemy.isInGameArea && checkEnemy.shieldType != 2)
            {
                if ((checkEnemy.transform.position - this.transform.position).magnitude <= _radius)
                {
                    checkEnemy.applyGoldLust(_goldAmt);
                }
            }
        }
    }


    /// <summary>
    /// Hits every qualifying enemy within the radius, this one included. Immune enemies only show
    /// text; the rest take skill damage and have the lightning status, timer and slow written
    /// straight into their fields, followed by their own speed recompute.
    /// </summary>
    private void applyLightning(float _radius, double _dmg, Tower _fromTower, float _time, float _slowAmt)
    {
        for (int i = EnemyManager.Instance.listCurrEnemies.Count - 1; i >= 0; i--)
        {
            Enemy checkEnemy = EnemyManager.Instance.listCurrEnemies[i];
            if (checkEnemy.currHp > 0 && checkEnemy.isInGameArea && _fromTower.subClass.towerType != checkEnemy.shieldType)
            {
                if ((checkEnemy.transform.position - this.transform.position).magnitude <= _radius)
                {
                    //check chain immune skill
                    if (checkEnemy.skillNum == 4)
                    {
                        showSpellImmuneText(checkEnemy);
                    }
                    else
                    {
                        checkEnemy.takeDamage(_dmg, false, _fromTower, false, true);
                        // Shares the stun-style icon, so a follower is claimed only when the
                        // neighbour shows none yet.
                        if (!checkEnemy.isStunned && !checkEnemy.isConfused && !checkEnemy.isLightninged)
                        {
                            StunEffectFollower pickedStunFollower = null;
                            for (int j = 0; j < UIManager.Instance.stunPool.Count; j++)
                            {
                                if (!UIManager.Instance.stunPool[j].gameObject.activeSelf)
                                {
                                    pickedStunFollower = UIManager.Instance.stunPool[j];
                                    break;
                                }
                            }
                            if (pickedStunFollower != null)
                            {
                                pickedStunFollower.targetEnemy = checkEnemy;
                                pickedStunFollower.gameObject.SetActive(true);
                            }
                        }
                        checkEnemy.isLightninged = true;
                        // Timer and slow keep the larger of old and new; lightning only slows,
                        // Update just counts it down.
                        if (_time > checkEnemy.lightningedTimer)
                        {
                            checkEnemy.lightningedTimer = _time;
                        }
                        if (checkEnemy.lightningedSlowAmt < _slowAmt) checkEnemy.lightningedSlowAmt = _slowAmt;
                        checkEnemy.useMoveSpeed = checkEnemy.calcUseMoveSpeed();
                    }
                }
            }
        }
    }

    /// <summary>
    /// Has no skill-4 check here. The freeze icon is claimed on the first freeze and the timer
    /// keeps the longer duration; while frozen Update holds the enemy in Idle and skips movement.
    /// </summary>
    public void applyFreeze(float _time)
    {
        if (!isFrozen)
        {
            StatusEffectFollower pickedFreezeFollower = null;
            for (int i = 0; i < UIManager.Instance.freezePool.Count; i++)
            {
                if (!UIManager.Instance.freezePool[i].gameObject.activeSelf)
                {
                    pickedFreezeFollower = UIManager.Instance.freezePool[i];
                    break;
                }
            }
            if (pickedFreezeFollower != null)
            {
                pickedFreezeFollower.targetEnemy = this;
                pickedFreezeFollower.gameObject.SetActive(true);
            }
        }

        isFrozen = true;
        if (_time > frozenTimer)
        {
            frozenTimer = _time;
        }    
    }

    /// <summary>
    /// Skill 4 blocks it; otherwise it shares the stun-style icon and turns the enemy around.
    /// </summary>
    private void applyConfuse(float _time)
    {
        if(skillNum == 4)   //no going mad here either
        {
            showSpellImmuneText(this);
            return;
        }

        if(!isStunned && !isConfused && !isLightninged)
        {
            StunEffectFollower pickedStunFollower = null;
            for (int i = 0; i < UIManager.Instance.stunPool.Count; i++)
            {
                if (!UIManager.Instance.stunPool[i].gameObject.activeSelf)
                {
                    pickedStunFollower = UIManager.Instance.stunPool[i];
                    break;
                }
            }
            if (pickedStunFollower != null)
            {
                pickedStunFollower.targetEnemy = this;
                pickedStunFollower.gameObject.SetActive(true);
            }
        }

        // Lowered only on the first application so the enemy walks back to the waypoint it just
        // passed; reapplying only extends the timer. Heading to waypoint 5, confusion makes it 4,
        // reaching 4 makes it 3, and when the timer ends Update raises it to 4.
        if(!isConfused)
        {
            onPathNum--;
        }

        isConfused = true;
        if (_time > confusedTimer)
        {
            confusedTimer = _time;
        }
    }

    public void makeGoIdle()
    {
        // Switches to the Idle animation without touching movement or timers.
        animator.Play("Idle");
    }

    /// <summary>
    /// Per-frame driver: pause and defeat checks, spawn delay, teleport skill, status timers with
    /// the bleed tick, the stun and freeze hold, then the path-end check and the step towards the
    /// current waypoint.
    /// </summary>
    private void Update()
    {
        // Effect timers and movement use this scaled time, so with a settings2xSpeed value of 2 a
        // 3 second frost lasts 1.5 real seconds.
        float scaledDeltaTime = Time.deltaTime * GameManager.Instance.settings2xSpeed;
        if (UIManager.Instance.gameIsPaused) return;

        // While the defeat panel shows, enemies do nothing at all.
        if (UIManager.Instance.defeatPanel.activeSelf)
        {
            //enemies stop when beaten
            //do nothing
        }
        else
        {
            //check for dead won't happen because enemy is destroyed
            if (currHp <= 0)
            {
                return;
            }            

            if(waitToMoveTimer > 0)
            {
                waitToMoveTimer -= scaledDeltaTime;
                if (waitToMoveTimer <= 0)
                {
                    //start walking
                    if(!isChallenge) this.transform.position = EnemyManager.Instance.listUsePath[0].position;
                    else
                    {
                        if (challengePathNum == 0) transform.position = EnemyManager.Instance.listChallengePath1[0].position;
                        else if (challengePathNum == 1) transform.position = EnemyManager.Instance.listChallengePath2[0].position;
                        else transform.position = EnemyManager.Instance.listChallengePath3[0].position;
                    }
                    isInGameArea = true;
                    animator.Play("Run");
                }
                else
                {
                    return;
                }
            }

            //skill test
            if(skillNum == 5)   //deep blue ebonark teleport
            {
                // When the timer runs out and the enemy is not confused, it jumps onto the
                // waypoint it was walking to, with a particle at both ends; onPathNum is left as
                // is, so the arrival check below advances it. No jump happens on the last two
                // indices, but the timer is reset either way: 12 to 20 seconds, or 18 to 30 for
                // bounty bosses.
                skillTeleportTimer -= scaledDeltaTime;
                if(skillTeleportTimer <= 0 && !isConfused)
                {
                    if (onPathNum < EnemyManager.Instance.listUsePath.Count -1)
                    {
                        GameObject pickedSkillTele1 = UIManager.Instance.getPoolObject(UIManager.Instance.enemySkillTelePool);
                        if (pickedSkillTele1 != null)
                        {
                            pickedSkillTele1.transform.position = (this.transform.position + new Vector3(0, 0.5f, 0));
                            pickedSkillTele1.SetActive(true);
                        }

                        Vector3 telePos = EnemyManager.Instance.listUsePath[onPathNum].position;

                        GameObject pickedSkillTele2 = UIManager.Instance.getPoolObject(UIManager.Instance.enemySkillTelePool);
                        if (pickedSkillTele2 != null)
                        {
                            pickedSkillTele2.transform.position = (telePos + new Vector3(0, 1.5f, 0));
                            pickedSkillTele2.SetActive(true);
                        }

                        this.transform.position = telePos;
                    }
                    if(!isBountyBoss) skillTeleportTimer = UnityEngine.Random.Range(12.0f, 20.0f);
                    else skillTeleportTimer = UnityEngine.Random.Range(18.0f, 30.0f);
                }
            }

            if (isFrosted)
            {
                frostedTimer -= scaledDeltaTime;
                if(frostedTimer <= 0)
                {
                    isFrosted = false;
                    useMoveSpeed = calcUseMoveSpeed();
                }
            }

            if (isBleeding)
            {
                // Ticks once per full second of scaled time through takeDamage as skill damage, so
                // evade, armor and the boss bonus all apply to each tick.
                bleedingDmgTimer += scaledDeltaTime;
                if(bleedingDmgTimer >= 1.0f)
                {
                    bleedingDmgTimer = 0f;
                    takeDamage(bleedingDmgAmt, false, bleedingDmgTower, false, true);
                }

                bleedingTimer -= scaledDeltaTime;
                if(bleedingTimer <= 0)
                {
                    isBleeding = false;
                    useMoveSpeed = calcUseMoveSpeed();
                }
            }

            //check again bleed dmg might just kill this guy
            if (currHp <= 0)
            {
                return;
            }            

            if(isStunned)
            {
                stunnedTimer -= scaledDeltaTime;
                if(stunnedTimer <= 0)
                {
                    isStunned = false;
                    animator.Play("Run");
                }
            }

            if(isLightninged)
            {
                lightningedTimer -= scaledDeltaTime;
                if (lightningedTimer <= 0)
                {
                    isLightninged = false;
                    useMoveSpeed = calcUseMoveSpeed();
                }
            }

            if(isConfused)
            {
                confusedTimer -= scaledDeltaTime;
                if(confusedTimer <= 0)
                {
                    // Confusion lowered the index once; raising it here sends the enemy forward
                    // towards the waypoint it was heading for before.
                    onPathNum++;
                    isConfused = false;
                }
            }

            if(isFrozen)
            {
                frozenTimer -= scaledDeltaTime;
                if (frozenTimer <= 0)
                {
                    isFrozen = false;
                    animator.Play("Run");
                }
            }

            // Stun and freeze stop movement and force Idle, played only when not already in it so
            // the animation is not restarted every frame.
            if (isStunned || isFrozen)
            {
                if (!animator.GetCurrentAnimatorStateInfo(0).IsName("Idle"))
                {
                    animator.Play("Idle");
                }
                return;
            }

            //walking
            //set current path based on path/challenge
            int listCount = 0;
            if (!isChallenge) listCount = EnemyManager.Instance.listUsePath.Count;
            else
            {
                if (challengePathNum == 0) listCount = EnemyManager.Instance.listChallengePath1.Count;
                else if (challengePathNum == 1) listCount = EnemyManager.Instance.listChallengePath2.Count;
                else listCount = EnemyManager.Instance.listChallengePath3.Count;
            }

            // The path list in use decides where the end is; once onPathNum equals its count the
            // enemy has passed every waypoint.
            if (onPathNum == listCount) //get to end of path
            {
                if(isBountyBoss) GameManager.Instance.bountyIsSpawned = false;

                // A regular enemy reaching the end loses the run: event panels close, every enemy
                // idles and the laugh plays. During a challenge map this ends the challenge;
                // otherwise the defeat panel opens, or the new-player version on waves up to 10
                // with no prestige. The enemy is not removed, and the open defeat panel stops
                // further Update work.
                if (!isChestMimic && !isEpicBoss && !isOrcHorde && !isBountyBoss)
                {
                    UIManager.Instance.challengeMapPanel.SetActive(false);
                    UIManager.Instance.epicBossPanel.SetActive(false);
                    UIManager.Instance.orcHordePanel.SetActive(false);
                    UIManager.Instance.tournNaPanel.SetActive(false);
                    UIManager.Instance.bossRushPanel.SetActive(false);
                    UIManager.Instance.bountyPanel.SetActive(false);

                    //enemies stop when loss at any wave
                    for (int i = EnemyManager.Instance.listCurrEnemies.Count - 1; i >= 0; i--)
                    {
                        EnemyManager.Instance.listCurrEnemies[i].animator.Play("Idle");
                    }
                    SoundManager.Instance.playEvilLaugh();

                    if (UIManager.Instance.isPlayingChallengeMap)
                    {
                        UIManager.Instance.endChallengeMap();
                    }
                    // A second challenge enemy leaking in the same frame finds the challenge
                    // already ended, and the normal run is not lost.
                    else if (!isChallenge)
                    {
                        GameManager.Instance.bountyIsSpawned = false;
                        if (GameManager.Instance.onWaveNum <= 10 && GameManager.Instance.statPrestiges == 0)
                        {
                            UIManager.Instance.defeatNewPlayerPanel.SetActive(true);
                            UIManager.Instance.defeatNewPlayerWaveText.text = GameManager.Instance.onWaveNum.ToString("n0");
                        }
                        else
                        {
                            UIManager.Instance.defeatPanel.SetActive(true);
                        }
                    }                    
                }
                else //hide chest mimic/epic boss, no defeat
                {
                    // Chest mimics, epic bosses, orc members and bounty bosses simply escape: a
                    // teleport effect plays, the enemy leaves the list and is destroyed at once,
                    // and the wave completes if it was the last one.
                    UIManager.Instance.particlesTeleportEnemyAwayEnd.transform.position = (this.transform.position + new Vector3(0, 0.5f, 0));
                    UIManager.Instance.particlesTeleportEnemyAwayEnd.SetActive(true);

                    //extra step, remove from current enemy list
                    EnemyManager.Instance.listCurrEnemies.Remove(this);
                    if (isOrcHorde) EnemyManager.Instance.orcsInPlay--;
                    Destroy(this.gameObject);

                    if (EnemyManager.Instance.listCurrEnemies.Count == 0) {
                        GameManager.Instance.completedWave();                        
                    } 
                }
                
                return;
            }

            Vector3 usePos = new Vector3();
            // Target is the current waypoint of whichever path list applies.
            if (!isChallenge) usePos = EnemyManager.Instance.listUsePath[onPathNum].position;
            else
            {
                if (challengePathNum == 0) usePos = EnemyManager.Instance.listChallengePath1[onPathNum].position;
                else if (challengePathNum == 1) usePos = EnemyManager.Instance.listChallengePath2[onPathNum].position;
                else usePos = EnemyManager.Instance.listChallengePath3[onPathNum].position;
            }

            //move on X and Z
            this.transform.position = Vector3.MoveTowards(this.transform.position, usePos, useMoveSpeed * scaledDeltaTime);
            this.transform.localRotation = UtilityMethods.SmoothlyLook(this.transform, usePos);

            // Within 0.25 units counts as arrival: the index moves forward normally, or back one
            // while confused.
            if (Vector3.Distance(this.transform.position, usePos) < 0.25f)
            {
                if(!isConfused) onPathNum++;
                else
                {
                    onPathNum--;
                    // Walking backwards stops at the path start: on reaching index 1, or the
                    // offscreen spawn point at index 0 for an enemy confused before index 1,
                    // confusion ends early and the enemy heads for index 1 again.
                    if(onPathNum <= 0)
                    {
                        onPathNum = 1;
                        isConfused = false;
                        confusedTimer = 0f;
                    }
                }
            }
        }
    }   
}
