/*
 * Animates a gold drop and, after a fixed delay, credits the player's resources for it. Each
 * frame, Update advances a timer. After 0.75 seconds an ordinary drop rises, falls and scatters
 * its three child coins, while mini-boss, boss, epic-boss and chest-mimic drops stay still. At 2.5
 * seconds the drop plays particles and a sound, then works out gold, bPs and gems from its own
 * flags and from global game state. It writes them into GameManager, refreshes the resource panel,
 * and resets and deactivates itself through initObject. The flags and goldLustMark must be set
 * before activation, since Update reads them from the first frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class GoldDrop : MonoBehaviour
{
    /// <summary>
    /// Only compared with 2, in the Eternal Wealth check; any other value adds nothing there.
    /// </summary>
    public int fromTowerType;
    public bool isMiniBoss;
    public bool isBoss;
    public bool isChestMimic;
    public bool isEpicBoss;
    public bool isOrcHorde;
    /// <summary>
    /// Multiplies the whole gold total after the boss and epic-boss steps; initObject restores it
    /// to 1, which leaves gold unchanged.
    /// </summary>
    public int goldLustMark; // multiplier value
    public int shieldType; // 0 = barrier, 1 = energy, 2 = slow

    public GameObject coin1;
    public GameObject coin2;
    public GameObject coin3;

    /// <summary>
    /// Local-space targets for the three coins, rolled once per drop within -0.9 to 0.9 on x and z.
    /// </summary>
    Vector3 horizPos1 = new Vector3();
    Vector3 horizPos2 = new Vector3();
    Vector3 horizPos3 = new Vector3();
    /// <summary>
    /// Stays true until the first moving frame, so each drop rolls its coin targets only once.
    /// </summary>
    bool needNewHorizPos = true;
    /// <summary>
    /// Switches the vertical motion from rising toward y 0.5 to falling toward y -1.
    /// </summary>
    bool reachedTop = false;

    float horizSpeed = 2f;
    float vertSpeed = 7f;

    /// <summary>
    /// Seconds of unpaused time since activation; it drives both the 0.75-second movement start and
    /// the 2.5-second payout.
    /// </summary>
    float spawnCounter = 0f;

    //--------------------------------------------------------------------------
    void initObject()
    {
        // Clears every kind flag, so the next activation counts as an ordinary drop unless its
        // flags are set again.
        isMiniBoss = false;
        isBoss = false;
        isChestMimic = false;
        isEpicBoss = false;
        isOrcHorde = false;

        goldLustMark = 1; // multiplier value

        // Puts the coins back at the drop's centre, so the next scatter starts from zero offset.
        if (coin1 != null)
        {
            coin1.transform.localPosition = new Vector3(0f, 0f, 0f);
            coin2.transform.localPosition = new Vector3(0f, 0f, 0f);
            coin3.transform.localPosition = new Vector3(0f, 0f, 0f);
        }
        needNewHorizPos = true;
        reachedTop = false;

        spawnCounter = 0f;
        // Deactivating stops Update, so the payout below runs once per activation.
        gameObject.SetActive(false);
    }

    //--------------------------------------------------------------------------
    void Update()
    {
        // game paused
        if (UIManager.Instance.gameIsPaused == true)
        {
            // Returning before the timer update means paused time does not count toward the 0.75
            // and 2.5 second thresholds.
            return;
        }

        spawnCounter += Time.deltaTime;
        // Boss-type drops skip all movement; an orc-horde drop still moves because isOrcHorde is
        // not part of this test.
        if (spawnCounter >= 0.75f && !isChestMimic && !isBoss && !isMiniBoss && !isEpicBoss)
        {
            // vertical movement
            if (!reachedTop)
            {
                // Rises at 7 units per second; the 0.08 tolerance decides when to switch to
                // falling.
                Vector3 targetPos = new Vector3(transform.position.x, 0.5f, transform.position.z);
                transform.position = Vector3.MoveTowards(transform.position, targetPos, vertSpeed * Time.deltaTime);
                if (Vector3.Distance(transform.position, targetPos) < 0.08f)
                {
                    reachedTop = true;
                }
            }
            else
            {
                Vector3 targetPos = new Vector3(transform.position.x, -1f, transform.position.z);
                // Falls toward y -1 and stops once within 0.08, so the drop rests there until
                // payout.
                if (Vector3.Distance(transform.position, targetPos) > 0.08f)
                {
                    transform.position = Vector3.MoveTowards(transform.position, targetPos, vertSpeed * Time.deltaTime);
                }
            }

            // horizontal movement
            if (needNewHorizPos)
            {
                needNewHorizPos = false;
                // Example: a roll of (0.4, 0, -0.7) sends coin1 that far from the drop's centre at
                // 2 units per second.
                horizPos1 = new Vector3(Random.Range(-0.9f, 0.9f), 0f, Random.Range(-0.9f, 0.9f));
                horizPos2 = new Vector3(Random.Range(-0.9f, 0.9f), 0f, Random.Range(-0.9f, 0.9f));
                horizPos3 = new Vector3(Random.Range(-0.9f, 0.9f), 0f, Random.Range(-0.9f, 0.9f));
            }

            if (Vector3.Distance(coin1.transform.position, horizPos1) > 0.05f)
            {
                coin1.transform.localPosition = Vector3.MoveTowards(coin1.transform.localPosition, horizPos1, horizSpeed * Time.deltaTime);
            }

            if (Vector3.Distance(coin2.transform.position, horizPos2) > 0.05f)
            {
                coin2.transform.localPosition = Vector3.MoveTowards(coin2.transform.localPosition, horizPos2, horizSpeed * Time.deltaTime);
            }

            if (Vector3.Distance(coin3.transform.position, horizPos3) > 0.05f)
            {
                coin3.transform.localPosition = Vector3.MoveTowards(coin3.transform.localPosition, horizPos3, horizSpeed * Time.deltaTime);
            }
        }

        // Fires on the first unpaused frame at or after 2.5 seconds; it runs once because
        // initObject deactivates the object at the end.
        if (spawnCounter >= 2.5f)
        {
            if (isMiniBoss || isBoss || isChestMimic || isEpicBoss)
            {
                // Boss-type drops share two UIManager particle systems, moved to 1.5 units above
                // the drop and replayed.
                ParticleSystem ps1 = UIManager.Instance.goldDropBossParticles;
                ps1.transform.position = transform.position + new Vector3(0f, 1.5f, 0f);
                ps1.gameObject.SetActive(true);
                ps1.Play();

                ParticleSystem ps2 = UIManager.Instance.goldDropChestParticles;
                ps2.transform.position = transform.position + new Vector3(0f, 1.5f, 0f);
                ps2.gameObject.SetActive(true);
                ps2.Play();

                SoundManager.Instance.playChest();
            }
            else
            {
                // Ordinary drops take the first inactive system from the pool; when every one is
                // active the drop shows no particles but still plays the coin sound.
                ParticleSystem ps = null;
                for (int i = 0; i < UIManager.Instance.goldDropParticlesPool.Count; i++)
                {
                    if (!UIManager.Instance.goldDropParticlesPool[i].gameObject.activeSelf)
                    {
                        ps = UIManager.Instance.goldDropParticlesPool[i];
                        break;
                    }
                }

                if (ps != null)
                {
                    ps.transform.position = transform.position + new Vector3(0f, 1.5f, 0f);
                    ps.gameObject.SetActive(true);
                    ps.Play();
                }

                SoundManager.Instance.playCoin();
            }

            //------------------------------------------
            // get gold 
            int goldVal = 1;
            int bPsVal = 0;
            int gemVal = 0;

            // Base gold by wave: 1 up to wave 600, 2 from 601 to 2500, 3 above that.
            if (GameManager.Instance.onWaveNum > 2500)
            {
                goldVal = 3;
            }
            else if (GameManager.Instance.onWaveNum > 600)
            {
                goldVal = 2;
            }

            // all 5 Gold Xx cards
            if (GameManager.Instance.cardBaseGold1 == 1 && GameManager.Instance.cardBaseGold2 == 1 &&
                GameManager.Instance.cardBaseGold3 == 1 && GameManager.Instance.cardBaseGold4 == 1 &&
                GameManager.Instance.cardBaseGold5 == 1)
            {
                goldVal += 1;
            }

            // Wealth Aura 11 
            if (GameManager.Instance.auraLvl11 == 1)
            {
                goldVal += 1;
            }

            // Eternal Wealth 1.6 
            if (TowerManager.Instance.exoticRange.onPlaceNum > 0 && GameManager.Instance.exotic2Tree6 == 1 && fromTowerType == 2)
            {
                // Applies only when exoticRange.onPlaceNum is positive, exotic2Tree6 is 1 and
                // fromTowerType is 2.
                goldVal += 1;
            }

            // Techs 9.9 
            goldVal += GameManager.Instance.generalTree6;

            // horde
            if (isOrcHorde)
            {
                // Example: a base of 3 becomes 9, and then each horde card adds its value times
                // its tier number.
                goldVal = goldVal * 3; // maxGoldVal = 18
                goldVal += GameManager.Instance.cardHordeGold1;
                goldVal += GameManager.Instance.cardHordeGold2 * 2;
                goldVal += GameManager.Instance.cardHordeGold3 * 3;
                goldVal += GameManager.Instance.cardHordeGold4 * 4;
                goldVal += GameManager.Instance.cardHordeGold5 * 5;
            }

            // get bPs and gems from bosses
            if (GameManager.Instance.waveAttempted == false)
            {
                // 0-49: +0, 50-99: +5, 100-149: +10, 150-199: +15, 200-249: +20
                int bonusCount = (GameManager.Instance.onWaveNum - 2) / 50;
                // Integer division truncates toward zero, so waves 1 to 51 give bonusCount 0.
                // Example: wave 152 gives 150 / 50 = 3 and bonusVal 15.
                int bonusVal = 5 * bonusCount;

                // Only the first matching kind applies, checked in mini-boss, boss, chest-mimic
                // order.
                if (isMiniBoss)
                {
                    // Example at wave 152 with goldVal 2: 2 × (20 + 15) = 70 gold and 1 + 3 = 4
                    // bPs before card bonuses.
                    goldVal = goldVal * (20 + bonusVal); // miniboss maxGoldVal = 7200
                    bPsVal = 1 + bonusCount;
                    // Boss gold cards add flat gold after the multiplication, so wave does not
                    // scale them.
                    goldVal += GameManager.Instance.cardBossGold1 * 4;
                    goldVal += GameManager.Instance.cardBossGold2 * 8;
                    goldVal += GameManager.Instance.cardBossGold3 * 12;
                    goldVal += GameManager.Instance.cardBossGold4 * 16;
                    goldVal += GameManager.Instance.cardBossGold5 * 20;

                    bPsVal += GameManager.Instance.cardBossScrolls1;
                    bPsVal += GameManager.Instance.cardBossScrolls2 * 2;
                    bPsVal += GameManager.Instance.cardBossScrolls3 * 3;
                    bPsVal += GameManager.Instance.cardBossScrolls4 * 4;
                    bPsVal += GameManager.Instance.cardBossScrolls5 * 5;
                }
                else if (isBoss)
                {
                    // Example at wave 152 with goldVal 2: 2 × (40 + 30) = 140 gold, 6 bPs and 5
                    // gems before card bonuses.
                    goldVal = goldVal * (40 + (bonusVal * 2)); // boss maxGoldVal = 14400
                    bPsVal = 3 + bonusCount;
                    gemVal = 2 + bonusCount;
                    goldVal += GameManager.Instance.cardBossGold1 * 4;
                    goldVal += GameManager.Instance.cardBossGold2 * 8;
                    goldVal += GameManager.Instance.cardBossGold3 * 12;
                    goldVal += GameManager.Instance.cardBossGold4 * 16;
                    goldVal += GameManager.Instance.cardBossGold5 * 20;

                    bPsVal += GameManager.Instance.cardBossScrolls1;
                    bPsVal += GameManager.Instance.cardBossScrolls2 * 2;
                    bPsVal += GameManager.Instance.cardBossScrolls3 * 3;
                    bPsVal += GameManager.Instance.cardBossScrolls4 * 4;
                    bPsVal += GameManager.Instance.cardBossScrolls5 * 5;

                    gemVal += GameManager.Instance.cardBossGems1;
                    gemVal += GameManager.Instance.cardBossGems2 * 2;
                    gemVal += GameManager.Instance.cardBossGems3 * 3;
                    gemVal += GameManager.Instance.cardBossGems4 * 4;
                    gemVal += GameManager.Instance.cardBossGems5 * 5;
                }
                else if (isChestMimic)
                {
                    // Example at wave 152 with goldVal 2: 2 × (80 + 45) = 250 gold; bPs and gems
                    // start at 1 whatever the wave.
                    goldVal = goldVal * (80 + (bonusVal * 3)); // boss maxGoldVal = 28800
                    bPsVal = 1; // chest boss gives a guaranteed 1-4 bPs (when using card +4)
                    gemVal = 1;
                    goldVal += GameManager.Instance.cardBossGold1 * 4;
                    goldVal += GameManager.Instance.cardBossGold2 * 8;
                    goldVal += GameManager.Instance.cardBossGold3 * 12;
                    goldVal += GameManager.Instance.cardBossGold4 * 16;
                    goldVal += GameManager.Instance.cardBossGold5 * 20;

                    bPsVal += GameManager.Instance.cardBossScrolls1;
                    bPsVal += GameManager.Instance.cardBossScrolls2 * 2;
                    bPsVal += GameManager.Instance.cardBossScrolls3 * 3;
                    bPsVal += GameManager.Instance.cardBossScrolls4 * 4;
                    bPsVal += GameManager.Instance.cardBossScrolls5 * 5;

                    gemVal += GameManager.Instance.cardBossGems1;
                    gemVal += GameManager.Instance.cardBossGems2 * 2;
                    gemVal += GameManager.Instance.cardBossGems3 * 3;
                    gemVal += GameManager.Instance.cardBossGems4 * 4;
                    gemVal += GameManager.Instance.cardBossGems5 * 5;
                }
            }

            // epic boss
            if (isEpicBoss)
            {
                // Runs whether or not waveAttempted is set, and it replaces goldVal outright,
                // dropping the wave, card and horde gold worked out above. Subtracting 1 makes a
                // counter of 1 give stage 0 and the base 250 gold.
                int bossStageCount = GameManager.Instance.statEpicBossesKilled - 1;
                // every 20 bosses, increase resource rewards, bosses 0-19 = 0, 20-39 = 1, 40-59 = 2, etc.
                int bossLevelMultiplier = 1 + (bossStageCount / 20);
                // Example: a counter of 45 gives stage 44 and multiplier 3, so 250 + 10 × 132 =
                // 1570 gold.
                goldVal = 250 + (10 * (bossStageCount * bossLevelMultiplier)); // epic boss maxGoldVal = 90250 (with the extra gold upgrades it will be more than 100,000)
                float scrollMultiplier = 1f;
                scrollMultiplier += GameManager.Instance.cardEpicBossRes1 * 0.005f;
                scrollMultiplier += GameManager.Instance.cardEpicBossRes2 * 0.01f;
                scrollMultiplier += GameManager.Instance.cardEpicBossRes3 * 0.015f;
                scrollMultiplier += GameManager.Instance.cardEpicBossRes4 * 0.02f;
                scrollMultiplier += GameManager.Instance.cardEpicBossRes5 * 0.025f;
                // Truncating cast; with every card at 1 the multiplier is 1.075, which turns 1570
                // into 1687.
                goldVal = (int)(goldVal * scrollMultiplier);
                // bPs and gems come from the scaled gold before the flat boss-card gold is added;
                // 1687 / 15 gives 112 of each.
                bPsVal = goldVal / 15; // epic boss maxBpsVal = 6000
                gemVal = goldVal / 15; // epic boss maxGemVal = 6000
                goldVal += GameManager.Instance.cardBossGold1 * 4;
                goldVal += GameManager.Instance.cardBossGold2 * 8;
                goldVal += GameManager.Instance.cardBossGold3 * 12;
                goldVal += GameManager.Instance.cardBossGold4 * 16;
                goldVal += GameManager.Instance.cardBossGold5 * 20;

                bPsVal += GameManager.Instance.cardBossScrolls1;
                bPsVal += GameManager.Instance.cardBossScrolls2 * 2;
                bPsVal += GameManager.Instance.cardBossScrolls3 * 3;
                bPsVal += GameManager.Instance.cardBossScrolls4 * 4;
                bPsVal += GameManager.Instance.cardBossScrolls5 * 5;

                gemVal += GameManager.Instance.cardBossGems1;
                gemVal += GameManager.Instance.cardBossGems2 * 2;
                gemVal += GameManager.Instance.cardBossGems3 * 3;
                gemVal += GameManager.Instance.cardBossGems4 * 4;
                gemVal += GameManager.Instance.cardBossGems5 * 5;
            }

            // goldLust TowerUpgrade 2.4
            goldVal = goldVal * goldLustMark;

            // artifact8
            int artPercent = GameManager.Instance.artLvl8 * 2;
            // Random.Range with int bounds returns 0 to 99, so each artLvl8 level gives a 2
            // percent chance to double; level 0 skips the roll.
            if (artPercent > 0 && Random.Range(0, 100) < artPercent)
            {
                goldVal = goldVal * 2;
            }

            // 3x Gold XP cards
            float card3xPercent = 0f;
            // Each tier weighs 0.5 to 2.5 percentage points per card count.
            card3xPercent += GameManager.Instance.card3xGold1 * 0.5f;
            card3xPercent += GameManager.Instance.card3xGold2 * 1f;
            card3xPercent += GameManager.Instance.card3xGold3 * 1.5f;
            card3xPercent += GameManager.Instance.card3xGold4 * 2f;
            card3xPercent += GameManager.Instance.card3xGold5 * 2.5f;
            // The integer roll passes when it is below the float total, so a total of 2.5 passes
            // on rolls 0, 1 and 2.
            if (card3xPercent > 0 && Random.Range(0, 100) < card3xPercent)
            {
                goldVal = goldVal * 3;
            }

            // spell 
            if (TowerManager.Instance.exoticRange.spellActiveTimer > 0f)
            {
                // The doublings from here on stack: spell, video ad, gold boost and tournament
                // together multiply gold by 16.
                goldVal = goldVal * 2;
            }

            // 3.4
            if (TowerManager.Instance.exoticRange.onPlaceNum > 0 &&
                Random.Range(0, 100) < GameManager.Instance.exotic2Tree4)
            {
                // exotic2Tree4 is used directly as a percent chance, and the extra bPs and gem go
                // to every drop kind, ordinary ones included.
                bPsVal += 1;
                gemVal += 1;
            }

            // video ad bonus
            if (UIManager.Instance.videoAdGoldBoostTimer > 0f)
            {
                goldVal = goldVal * 2;
            }

            // iapBoost GoldBoost8x
            if (GameManager.Instance.iap2xGoldDrop == true)
            {
                goldVal = goldVal * 2;
            }

            // iap tournament 2x
            if (GameManager.Instance.iapTournBoost == true && GameManager.Instance.tournActive == true)
            {
                // Needs both the purchase flag and an active tournament.
                goldVal = goldVal * 2;
            }

            // skill 7
            if (GameManager.Instance.skillActive7 > 0f)
            {
                // Each resLvlSkill7 level adds 20 percent while skillActive7 is positive. Example:
                // level 3 turns 100 gold into 160, truncated toward zero.
                float tempMultiplier = 1f;
                tempMultiplier += (GameManager.Instance.resLvlSkill7 * 0.2f);
                goldVal = (int)(goldVal * tempMultiplier);
            }

            int finalGoldVal = GameManager.Instance.resGold + goldVal;
            // int addition wraps on overflow, so a large negative sum is taken as an overflow and
            // capped at 2,000,000,000, as is any sum above that cap.
            if (finalGoldVal > 2000000000 || finalGoldVal < -10000000) // integer max: 2147483647, and min: -2147483648
            {
                finalGoldVal = 2000000000;
            }
            GameManager.Instance.resGold = finalGoldVal;
            GameManager.Instance.resBps += bPsVal;
            GameManager.Instance.resGems += gemVal;

            // for game stats page
            GameManager.Instance.statGoldEarned += goldVal;
            GameManager.Instance.statBpsEarned += bPsVal;
            GameManager.Instance.statGemsEarned += gemVal;

            // Called after all three totals change, so the panel shows the new values together.
            UIManager.Instance.updateResourcePanel();


            if (isMiniBoss || isBoss || isChestMimic)
            {
                // Later mini-boss, boss or chest-mimic drops then skip the waveAttempted block and
                // get only ordinary gold until the flag is cleared; epic-boss drops do not set it.
                GameManager.Instance.waveAttempted = true;
            }

            // Must stay last: it resets the flags read above and deactivates the drop.
            initObject();
        }
    }
}
