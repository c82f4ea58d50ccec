/*
 * Runs one hero tower each frame. Update first checks load, placement, pause and defeat state,
 * then advances spell timers and picks a target through getTargetEnemy. When the attack timer
 * reaches getAttSpeed it calls attackEnemy, which plays an animation and schedules dealDmg partway
 * through it. dealDmg rolls a crit against getCritChance, takes getDmg or getCritDmg, and sends a
 * pooled projectile at the enemy that attackEnemy saved. The stat getters combine GameManager
 * upgrade levels, TowerManager's exotic towers and the TowerSubClass that loadData fetches.
 * saveData and loadData round-trip the serialized fields as JSON.
 */
using System;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.EventSystems;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

[Serializable]
public class Tower : MonoBehaviour {
  [Header ("Initialization")]
  public int onPlaceNum;
  [NonSerialized]
  public int onPlaceNumChallenge;
  public bool isUnlocked;

  [Header ("General")]
  public int attPriority;

  [Header ("Upgrades")]
  public int level;
  public int levelCost;
  public double baseDps;
  public int tierLevel;
  public int currTierAmt;
  public int lastTierAmt;
  public int nextTierAmt;
  public int nextLevelMilestone;
  /// <summary>
  /// Applied in getDps as a plain multiplier after the speed adjustment, so 1 leaves DPS unchanged.
  /// </summary>
  public float milestonesBonus;

  [Header ("Spells")]
  [NonSerialized]
  public float spellActiveTimer;
  [NonSerialized]
  public float spellCooldownTimer;
  [NonSerialized]
  public bool isCastingSpell;

  [Header ("Stats")]
  public int statKills;

  [Header ("Enemy Stuff")]
  [NonSerialized]
  public Enemy targetEnemy;
  /// <summary>
  /// The enemy locked in by attackEnemy for the delayed dealDmg call; dealDmg clears it at its end.
  /// </summary>
  Enemy savedEnemy;
  bool savedEnemyIsCrit;
  double savedEnemyDmg;
  [NonSerialized]
  public TowerSubClass subClass;
  [NonSerialized]
  public Animator animator;
  /// <summary>
  /// Adds up scaled frame time in Update and is compared with getAttSpeed; it resets to 0 on each
  /// attack.
  /// </summary>
  float attSpeedTimer;

  public string saveData () {
    // JsonUtility writes public fields only, so private fields such as savedEnemy and
    // attSpeedTimer are left out.
    return JsonUtility.ToJson (this);
  }

  public void loadData (string _loadData) {
    // FromJsonOverwrite only sets the fields found in the JSON; all other fields keep their
    // current values.
    JsonUtility.FromJsonOverwrite (_loadData, this);
    subClass = GetComponent<TowerSubClass> ();
    animator = GetComponent<Animator> ();

    // Places tower onto map if was last placed
    if (onPlaceNum > 0) {
      // Converts the 1-based saved slot to a list index, so onPlaceNum must not exceed the number
      // of placements.
      transform.position = TowerManager.Instance.listTowerPlacements[onPlaceNum - 1].gameObject.transform.position;
      TowerManager.Instance.listTowerPlacements[onPlaceNum - 1].thisTower = this;
      TowerManager.Instance.listTowerPlacements[onPlaceNum - 1].updatePlacementObject ();
      // Registers the placement with the manager the same way clickedBuild in TowerBuildCell does.
      TowerManager.Instance.numActiveTowers++;
    }

    // Starting with a full cooldown means a reloaded tower waits one whole cooldown before its
    // first cast.
    if (!subClass.isExoticTower) {
      spellCooldownTimer = getSpellCooldownTime (false);
    } else {
      spellCooldownTimer = getExoticCooldownTime ();
    }
  }

  /// <summary>
  /// Scans every current enemy and returns the best in-range match for attPriority, or null.
  /// Enemies outside the game area, enemies with a shieldType equal to this tower's towerType, and
  /// the current or saved target are skipped, so a search always yields a different enemy.
  /// </summary>
  Enemy getTargetEnemy () {
    Enemy foundEnemy = null;
    float foundEnemyDistance = Mathf.Infinity;
    double foundEnemyHighestHp = 0;
    // Mathf.Infinity widens to double infinity, so any finite HP beats the first comparison.
    double foundEnemyLowestHp = Mathf.Infinity;

    // Wall
    if (attPriority == 3) {
      // A tower set to 3 never attacks, because Update returns as soon as no target is found,
      // before the focus-target check.
      return null;
    } else {
      for (int j = 0; j < EnemyManager.Instance.listCurrEnemies.Count; j++) {
        Enemy thisEnemy = EnemyManager.Instance.listCurrEnemies[j];

        // Skip enemies not yet in the game area
        if (!thisEnemy.isInGameArea) {
          continue;
        }

        // Skip enemy if this tower was last attacking it
        if (thisEnemy == targetEnemy || thisEnemy == savedEnemy) {
          continue;
        }

        // Skip enemy if it has armour type matching this tower
        if (subClass.towerType == thisEnemy.shieldType) {
          continue;
        }

        // getRange is called again for every enemy, so range upgrades apply immediately.
        Vector3 diff = thisEnemy.transform.position - transform.position;

        // Enemy is in attack range
        if (diff.magnitude <= getRange (false)) {
          // Close
          if (attPriority == 0) {
            if (diff.magnitude < foundEnemyDistance) {
              foundEnemyDistance = diff.magnitude;
              foundEnemy = thisEnemy;
            }
            // Strong
          } else if (attPriority == 1) {
            // foundEnemyHighestHp starts at 0, so an in-range enemy with HP at or below 0 is never
            // chosen under "strong".
            if (thisEnemy.currHp > foundEnemyHighestHp) {
              foundEnemyHighestHp = thisEnemy.currHp;
              foundEnemy = thisEnemy;
            }
            // Weak
          } else if (attPriority == 2) {
            if (thisEnemy.currHp < foundEnemyLowestHp) {
              foundEnemyLowestHp = thisEnemy.currHp;
              foundEnemy = thisEnemy;
            }
          }
        }
      }
    }
    return foundEnemy;
  }

  /// <summary>
  /// Random.Range with int bounds excludes the upper bound, so randomNum is 0, 1 or 2 and one of
  /// the three attacks always plays.
  /// </summary>
  void attackEnemy () {
    // Randomise animation
    int randomNum = UnityEngine.Random.Range (0, 3);
    if (randomNum == 0) {
      animator.Play ("Attack1");
    } else if (randomNum == 1) {
      animator.Play ("Attack2");
    } else if (randomNum == 2) {
      animator.Play ("Attack3");
    }

    // Adjust animation speed
    float attackAnimLength = animator.GetCurrentAnimatorStateInfo (0).length;
    // Example: a 1.2 s clip with getAttSpeed 1.0 and settings2xSpeed 2 gives thisAttSpeed 0.5.
    // Since 1.2 > 0.5, AnimSpeed becomes 2.4 and attackAnimLength becomes 0.5, so dealDmg fires
    // 0.165 s later. If the clip is shorter than the interval, AnimSpeed is left unchanged.
    float thisAttSpeed = getAttSpeed (false) / GameManager.Instance.settings2xSpeed;
    if (attackAnimLength > (thisAttSpeed)) {
      float currAnimSpeed = attackAnimLength / thisAttSpeed;
      animator.SetFloat ("AnimSpeed", currAnimSpeed);
      attackAnimLength = (attackAnimLength * (thisAttSpeed / attackAnimLength));
    }

    // Fire off projectile
    savedEnemy = targetEnemy;
    float attTime = attackAnimLength * 0.33f;
    Invoke ("dealDmg", attTime);
  }

  /// <summary>
  /// Runs through Invoke from attackEnemy. It computes the hit from the current stats at impact
  /// time, not at swing time, and then launches a projectile that carries the damage.
  /// </summary>
  void dealDmg () {
    // Update Enemies
    if (savedEnemy != null) {
      // Crit
      if (UnityEngine.Random.Range (0f, 100f) <= getCritChance (false)) {
        savedEnemyIsCrit = true;
        savedEnemyDmg = getCritDmg (false);
        // No crit
      } else {
        savedEnemyIsCrit = false;
        savedEnemyDmg = getDmg (false);
      }

      // Saved Enemy will be dead on hit
      if ((savedEnemy.currHp - savedEnemyDmg) <= 0) {
        // A hit that will kill clears the target now, so Update searches for a new enemy on the
        // next frame instead of waiting for the projectile to land.
        targetEnemy = null;
      }
    }
    // An enemy already brought to 0 HP by other towers gets no projectile.
    if (savedEnemy != null && savedEnemy.currHp > 0) {
      // Fetch projectile from pool
      Projectile thisProjectile = null;
      // Takes the first inactive projectile; if every pooled projectile is active, this shot is
      // dropped.
      for (int i = 0; i < subClass.projectilePool.Count; i++) {
        if (!subClass.projectilePool[i].gameObject.activeSelf) {
          thisProjectile = subClass.projectilePool[i];
          break;
        }
      }

      // Turn on projectile
      if (thisProjectile != null) {
        // Spawns half a unit above the tower's base.
        thisProjectile.transform.position = transform.position + new Vector3 (0, 0.5f, 0);
        thisProjectile.fromTower = this;
        thisProjectile.targetEnemy = savedEnemy;
        thisProjectile.dmgAmt = savedEnemyDmg;
        thisProjectile.isCrit = savedEnemyIsCrit;

        // Check Card Powers
        if (subClass.towerType == 2 && isCastingSpell) {
          if (subClass.towerID == 222) {
            thisProjectile.bouncesRemaining = 1;
            thisProjectile.bounceDmgRatio = 0.25f;
          } else if (subClass.towerID == 242) {
            thisProjectile.bouncesRemaining = 1;
            thisProjectile.bounceDmgRatio = 0.33f;
          } else if (subClass.towerID == 252) {
            thisProjectile.bouncesRemaining = 2;
            thisProjectile.bounceDmgRatio = 0.40f;
          } else if (subClass.towerID == 271) {
            thisProjectile.bouncesRemaining = 2;
            thisProjectile.bounceDmgRatio = 0.50f;
          } else if (subClass.towerID == 281) {
            thisProjectile.bouncesRemaining = 3;
            thisProjectile.bounceDmgRatio = 0.75f;
          }
        }

        thisProjectile.gameObject.SetActive (true);
      }
    }

    // Clearing the saved enemy lets getTargetEnemy choose it again.
    savedEnemy = null;
  }

  /// <summary>
  /// Returns seconds between attacks, so lower is faster. Example: Average gives 1; resLvlAttSpeed
  /// 4 multiplies by 0.8 to give 0.8; an active skill 4 at resLvlSkill4 2 multiplies by 0.9 to give
  /// 0.72. An enum value outside the five cases leaves 0, which the floor raises to 0.1.
  /// </summary>
  public float getAttSpeed (bool bypassSkills) {
    float thisAttSpeed = 0;
    if (subClass.enumSpeed == TowerSubClass.EnumSpeed.VerySlow) {
      thisAttSpeed = 2;
    } else if (subClass.enumSpeed == TowerSubClass.EnumSpeed.Slow) {
      thisAttSpeed = 1.5f;
    } else if (subClass.enumSpeed == TowerSubClass.EnumSpeed.Average) {
      thisAttSpeed = 1;
    } else if (subClass.enumSpeed == TowerSubClass.EnumSpeed.Fast) {
      thisAttSpeed = 0.75f;
    } else if (subClass.enumSpeed == TowerSubClass.EnumSpeed.VeryFast) {
      thisAttSpeed = 0.5f;
    }

    // Reduce timer with Att Speed percent
    thisAttSpeed *= (1 - (GameManager.Instance.resLvlAttSpeed * 0.05f));

    // Check If Skill 4 is Active
    if (!bypassSkills) {
      if (GameManager.Instance.skillActive4 > 0) {
        thisAttSpeed *= (1 - (GameManager.Instance.resLvlSkill4 * 0.05f));
      }
    }

    // Check Exotic Melee Skill Tree
    if (TowerManager.Instance.exoticMelee.onPlaceNum > 0) {
      if (GameManager.Instance.exotic1Tree6 == 1 && subClass.towerType == 1) {
        thisAttSpeed *= 0.90f;
      }
    }

    // Floor an Attack Speed
    if (thisAttSpeed <= 0.1f) {
      thisAttSpeed = 0.1f;
    }

    return thisAttSpeed;
  }

  /// <summary>
  /// Builds displayed DPS from baseDps through a chain of multipliers, then rounds to a whole
  /// number. nextLevel and nextMilestone only preview upgrades: a flat +8 to base and an extra
  /// 1.1x.
  /// </summary>
  public double getDps (bool bypassSkills, bool nextLevel, bool nextMilestone) {
    double thisDps = baseDps;

    // Calculate Next Level
    if (nextLevel) {
      thisDps += (8);
    }

    // Apply Handicap
    thisDps *= subClass.handicap;

    // Adjust Damage for Speed
    float thisSpeed = 0;
    float thisAttSpeed = getAttSpeed (bypassSkills);
    if (subClass.enumSpeed == TowerSubClass.EnumSpeed.VerySlow) {
      thisSpeed = 2;
    } else if (subClass.enumSpeed == TowerSubClass.EnumSpeed.Slow) {
      thisSpeed = 1.5f;
    } else if (subClass.enumSpeed == TowerSubClass.EnumSpeed.Average) {
      thisSpeed = 1;
    } else if (subClass.enumSpeed == TowerSubClass.EnumSpeed.Fast) {
      thisSpeed = 0.75f;
    } else if (subClass.enumSpeed == TowerSubClass.EnumSpeed.VeryFast) {
      thisSpeed = 0.5f;
    }
    // Divides the speed class's base interval by the effective interval, so attack-speed bonuses
    // raise DPS. Example: Average (1) with an effective 0.8 gives x1.25.
    thisDps *= thisSpeed / thisAttSpeed;

    // Apply Upgrade Milestones
    thisDps *= milestonesBonus;
    // Calculate next bonus milestone
    if (nextMilestone) {
      thisDps *= 1.1f;
    }

    // Apply Hero Collection Percents
    if (subClass.rarity == 1) {
      thisDps *= (1 + (GameManager.Instance.heroColl1 * 0.05f));
    } else if (subClass.rarity == 2) {
      thisDps *= (1 + (GameManager.Instance.heroColl2 * 0.1f));
    } else if (subClass.rarity == 3) {
      thisDps *= (1 + (GameManager.Instance.heroColl3 * 0.15f));
    } else if (subClass.rarity == 4) {
      thisDps *= (1 + (GameManager.Instance.heroColl4 * 0.2f));
    } else if (subClass.rarity == 5) {
      thisDps *= (1 + (GameManager.Instance.heroColl5 * 0.25f));
    } else if (subClass.rarity == 6) {
      thisDps *= (1 + (GameManager.Instance.heroColl6 * 0.3f));
    } else if (subClass.rarity == 7) {
      thisDps *= (1 + (GameManager.Instance.heroColl7 * 0.35f));
    } else if (subClass.rarity == 8) {
      thisDps *= (1 + (GameManager.Instance.heroColl8 * 0.75f));
    }

    // Apply Tiers
    thisDps *= (1 + ((tierLevel - 1) * 0.25));

    // Apply Ad Milestones
    thisDps *= (1 + (GameManager.Instance.adMilestones * 0.1f));

    // Apply Increased Damage
    thisDps *= (1 + (GameManager.Instance.resLvlDamage * 0.1f));

    // Apply Artifact - Increased Hero Damage (All)
    thisDps *= (1 + (GameManager.Instance.auraLvl1 * 0.1f));

    // Apply Artifact - Increased Hero Damage (All)
    float artifactDmgBonus = 1;
    // Within one group the bonuses add before one multiply, while separate groups compound.
    // Example: artLvl1 5 and artLvl2 3 on a melee tower give 1 + 0.10 + 0.18 = 1.28.
    artifactDmgBonus += (GameManager.Instance.artLvl1 * 0.02f);
    if (subClass.towerType == 1) {
      artifactDmgBonus += (GameManager.Instance.artLvl2 * 0.06f);
    } else if (subClass.towerType == 2) {
      artifactDmgBonus += (GameManager.Instance.artLvl3 * 0.06f);
    } else if (subClass.towerType == 3) {
      artifactDmgBonus += (GameManager.Instance.artLvl4 * 0.06f);
    }
    thisDps *= artifactDmgBonus;

    // Apply Card Power - Damage All
    float cardPowerDmgBonus = 1;
    // The five tiers add together, each level of a higher tier weighing more.
    cardPowerDmgBonus += (GameManager.Instance.cardAllDmg1 * 0.02f);
    cardPowerDmgBonus += (GameManager.Instance.cardAllDmg2 * 0.04f);
    cardPowerDmgBonus += (GameManager.Instance.cardAllDmg3 * 0.06f);
    cardPowerDmgBonus += (GameManager.Instance.cardAllDmg4 * 0.08f);
    cardPowerDmgBonus += (GameManager.Instance.cardAllDmg5 * 0.10f);

    // Apply Card Power - Damage Rarity
    if (subClass.towerType == 1) {
      cardPowerDmgBonus += (GameManager.Instance.cardMeleeDmg1 * 0.04f);
      cardPowerDmgBonus += (GameManager.Instance.cardMeleeDmg2 * 0.08f);
      cardPowerDmgBonus += (GameManager.Instance.cardMeleeDmg3 * 0.12f);
      cardPowerDmgBonus += (GameManager.Instance.cardMeleeDmg4 * 0.16f);
      cardPowerDmgBonus += (GameManager.Instance.cardMeleeDmg5 * 0.20f);

    } else if (subClass.towerType == 2) {
      cardPowerDmgBonus += (GameManager.Instance.cardRangeDmg1 * 0.04f);
      cardPowerDmgBonus += (GameManager.Instance.cardRangeDmg2 * 0.08f);
      cardPowerDmgBonus += (GameManager.Instance.cardRangeDmg3 * 0.12f);
      cardPowerDmgBonus += (GameManager.Instance.cardRangeDmg4 * 0.16f);
      cardPowerDmgBonus += (GameManager.Instance.cardRangeDmg5 * 0.20f);

    } else if (subClass.towerType == 3) {
      cardPowerDmgBonus += (GameManager.Instance.cardMageDmg1 * 0.04f);
      cardPowerDmgBonus += (GameManager.Instance.cardMageDmg2 * 0.08f);
      cardPowerDmgBonus += (GameManager.Instance.cardMageDmg3 * 0.12f);
      cardPowerDmgBonus += (GameManager.Instance.cardMageDmg4 * 0.16f);
      cardPowerDmgBonus += (GameManager.Instance.cardMageDmg5 * 0.20f);
    }

    thisDps *= cardPowerDmgBonus;

    // Apply Skills
    if (!bypassSkills) {
      // Check If Skill 2 is Active
      if (GameManager.Instance.skillActive2 > 0) {
        thisDps *= 1 + (GameManager.Instance.resLvlSkill2 * 0.25f);
      }

      // Check If Video Ad Watched
      if (UIManager.Instance.videoAdDmgBoostTimer > 0) {
        thisDps *= 2;
      }

      // Check If Exotic Melee Skill Activated
      if (TowerManager.Instance.exoticMelee.spellActiveTimer > 0) {
        // Depends on the exotic melee tower's live spell timer, so every tower gains x1.5 while
        // that spell runs.
        thisDps *= 1 + (0.5f);
      }
    }

    // Apply Exotic Skills
    if (TowerManager.Instance.exoticMelee.onPlaceNum > 0) {
      // Apply Exotic Skill Tree 1
      if (subClass.towerType == 1) {
        thisDps *= 1 + (GameManager.Instance.exotic1Tree2 * 0.1f);
      }

      // Apply Exotic Skill Tree 4
      thisDps *= 1 + (GameManager.Instance.exotic1Tree3 * 0.05f);
    }

    if (TowerManager.Instance.exoticRange.onPlaceNum > 0) {
      // Apply Exotic Skill Tree 2
      if (subClass.towerType == 2) {
        thisDps *= 1 + (GameManager.Instance.exotic2Tree2 * 0.10f);
      }
    }

    if (TowerManager.Instance.exoticMage.onPlaceNum > 0) {
      // Apply Exotic Skill Tree 3
      if (subClass.towerType == 3) {
        thisDps *= 1 + (GameManager.Instance.exotic3Tree2 * 0.10f);
      }
    }

    // Player Level
    thisDps *= 1 + (GameManager.Instance.generalTree1 * 0.10f);

    // IAP - 2x Hero Damage
    if (GameManager.Instance.iap2xHeroDamage) {
      thisDps *= 2;
    }

    // IAP - Tournament Boost
    if (GameManager.Instance.iapTournBoost && GameManager.Instance.tournActive) {
      thisDps *= 2;
    }

    // Rounds to whole damage; getDmg multiplies this rounded value again without rounding.
    thisDps = Math.Round (thisDps, 0);

    return thisDps;
  }

  /// <summary>
  /// Per-hit damage is DPS times seconds per attack. Example: DPS 100 with a 0.8 s interval gives
  /// 80.
  /// </summary>
  public double getDmg (bool bypassSkills) {
    return getDps (bypassSkills, false, false) * getAttSpeed (bypassSkills);
  }

  public double getCritDmg (bool bypassSkills) {
    // Starts from double normal hit damage. Example: getDmg 80 gives 160, and resLvlCritDamage 2
    // then gives 192 before the remaining multipliers.
    double thisCritDmg = getDmg (bypassSkills) * 2;

    // Apply Increased Crit Damage
    thisCritDmg *= (1 + (GameManager.Instance.resLvlCritDamage * 0.1f));

    // Apply Artifact - Increased Crit Damage
    thisCritDmg *= (1 + (GameManager.Instance.artLvl7 * 0.05f));

    // Apply Card Power - Crit Damage
    float cardPowerDmgBonus = 1;
    cardPowerDmgBonus += (GameManager.Instance.cardCritDmg1 * 0.03f);
    cardPowerDmgBonus += (GameManager.Instance.cardCritDmg2 * 0.06f);
    cardPowerDmgBonus += (GameManager.Instance.cardCritDmg3 * 0.09f);
    cardPowerDmgBonus += (GameManager.Instance.cardCritDmg4 * 0.12f);
    cardPowerDmgBonus += (GameManager.Instance.cardCritDmg5 * 0.15f);
    thisCritDmg *= cardPowerDmgBonus;

    // Apply Exotic Melee Skill Tree 4
    if (TowerManager.Instance.exoticMelee.onPlaceNum > 0) {
      thisCritDmg *= (1 + (GameManager.Instance.exotic1Tree4 * 0.05f));
    }

    // Player Level
    thisCritDmg *= 1 + (GameManager.Instance.generalTree3 * 0.10f);

    thisCritDmg = Math.Round (thisCritDmg, 0);

    return thisCritDmg;
  }

  /// <summary>
  /// Returns an integer percent that dealDmg compares with a roll from 0 to 100.
  /// </summary>
  public int getCritChance (bool bypassSkills) {
    int thisCritChance = subClass.baseCritChance;

    // Apply Increased Crit Chance
    thisCritChance += GameManager.Instance.resLvlCritChance;

    // Apply Artifact - Increased Crit Chance
    thisCritChance += GameManager.Instance.artLvl6;

    // Apply Skills
    if (!bypassSkills) {
      // Check If Skill 8 is Active
      if (GameManager.Instance.skillActive8 > 0) {
        thisCritChance += (GameManager.Instance.resLvlSkill8 * 2);
      }
    }

    // Apply Card Power - Crit Chance
    float cardPowerCritChanceBonus = 0;
    cardPowerCritChanceBonus += (GameManager.Instance.cardCritChance1 * 0.5f);
    cardPowerCritChanceBonus += (GameManager.Instance.cardCritChance2 * 1f);
    cardPowerCritChanceBonus += (GameManager.Instance.cardCritChance3 * 1.5f);
    cardPowerCritChanceBonus += (GameManager.Instance.cardCritChance4 * 2f);
    cardPowerCritChanceBonus += (GameManager.Instance.cardCritChance5 * 2.5f);
    // The card tiers are summed first and then truncated. Example: cardCritChance1 at 3 gives 1.5,
    // which adds 1.
    thisCritChance += (int) (cardPowerCritChanceBonus);

    // Apply Exotic Skill Tree 4
    if (TowerManager.Instance.exoticMage.onPlaceNum > 0) {
      thisCritChance += (GameManager.Instance.exotic3Tree4);
    }

    // Player Level
    thisCritChance += GameManager.Instance.generalTree2;

    return thisCritChance;
  }

  /// <summary>
  /// Base radius from the range class times one additive multiplier. Example: Average 6 with
  /// resLvlRange 2 gives 6 x 1.2 = 7.2. An unmatched enum leaves 0.
  /// </summary>
  public float getRange (bool bypassSkills) {
    float thisRange = 0;
    if (subClass.enumRange == TowerSubClass.EnumRange.VeryShort) {
      thisRange = 4.5f;
    } else if (subClass.enumRange == TowerSubClass.EnumRange.Short) {
      thisRange = 5.25f;
    } else if (subClass.enumRange == TowerSubClass.EnumRange.Average) {
      thisRange = 6;
    } else if (subClass.enumRange == TowerSubClass.EnumRange.Long) {
      thisRange = 7.25f;
    } else if (subClass.enumRange == TowerSubClass.EnumRange.VeryLong) {
      thisRange = 8.5f;
    }

    // Apply Range Percent
    float resRangeMultiplier = 1;
    resRangeMultiplier += (GameManager.Instance.resLvlRange * 0.10f);
    resRangeMultiplier += (GameManager.Instance.cardRange1 * 0.005f);
    resRangeMultiplier += (GameManager.Instance.cardRange2 * 0.010f);
    resRangeMultiplier += (GameManager.Instance.cardRange3 * 0.015f);
    resRangeMultiplier += (GameManager.Instance.cardRange4 * 0.020f);
    resRangeMultiplier += (GameManager.Instance.cardRange5 * 0.025f);

    // Apply Exotic Range Skill Tree 4
    if (TowerManager.Instance.exoticRange.onPlaceNum > 0) {
      resRangeMultiplier += (GameManager.Instance.exotic2Tree3 * 0.05f);
    }

    thisRange *= resRangeMultiplier;

    return thisRange;
  }

  public float getSpellCooldownTime (bool bypassSkills) {
    // Example: activeCooldownTime 30 with resLvlSpellCd 4 gives 30 x 0.8 = 24 s.
    float thisSpellCooldown = subClass.activeCooldownTime;

    // Apply Cooldown Reduction
    thisSpellCooldown *= 1 - (GameManager.Instance.resLvlSpellCd * 0.05f);

    // Apply Exotic Mage Skill Tree 3
    if (TowerManager.Instance.exoticMage.onPlaceNum > 0) {
      thisSpellCooldown *= (1 - (GameManager.Instance.exotic3Tree3 * 0.02f));
    }

    return thisSpellCooldown;
  }

  /// <summary>
  /// Starts at 120 s and subtracts 10 per level of the matching skill tree. Example: level 3 gives
  /// 90.
  /// </summary>
  public float getExoticCooldownTime () {
    float thisExoticCd = 120;

    if (subClass.towerType == 1) {
      // Apply Exotic Melee Skill Tree 5
      thisExoticCd -= (GameManager.Instance.exotic1Tree5 * 10);
    } else if (subClass.towerType == 2) {
      // Apply Exotic Range Skill Tree 5
      thisExoticCd -= (GameManager.Instance.exotic2Tree5 * 10);
    } else if (subClass.towerType == 3) {
      // Apply Exotic Mage Skill Tree 5
      thisExoticCd -= (GameManager.Instance.exotic3Tree5 * 10);
    }

    return thisExoticCd;
  }

  void Update () {

    // Dont Fire off time if Game Isn't Loaded
    if (!SceneLoadManager.Instance.gameIsLoaded) {
      return;
    }

    // Don't Update if Not Placed on Map
    if (!UIManager.Instance.isPlayingChallengeMap && !UIManager.Instance.isLoadingChallengeMap && onPlaceNum == 0) {
      return;
    }
    // On challenge maps the challenge slot decides placement instead of onPlaceNum.
    if (UIManager.Instance.isPlayingChallengeMap || UIManager.Instance.isLoadingChallengeMap) {
      if (onPlaceNumChallenge == 0) {
        return;
      }
    }

    // Check If Game Is Paused
    if (UIManager.Instance.gameIsPaused) {
      // While paused, the tower is forced back to Idle so an attack animation does not freeze
      // mid-swing.
      if (!animator.GetCurrentAnimatorStateInfo (0).IsName ("Idle")) {
        animator.Play ("Idle");
      }
      return;
    }

    // Skip If Defeat Panel is Open
    if (UIManager.Instance.defeatPanel.activeSelf) {
      return;
    }

    // Get Time Modifier
    float timeMod = Time.deltaTime * GameManager.Instance.settings2xSpeed;

    // Handle Spell Timer
    if (!subClass.isExoticTower) {
      // Faster Cooldown if Exotic Mage Skill Active
      if (TowerManager.Instance.exoticMage.spellActiveTimer > 0 && spellCooldownTimer > (2f) && spellCooldownTimer < 999) {
        // While the exotic mage's spell runs, any cooldown between 2 and 999 drops to 2 s; values
        // of 999 or more are left as they are.
        spellCooldownTimer = 2;
      }

      // Spell is on Cooldown
      if (spellCooldownTimer > 0) {
        // The timer may go negative; the cast itself waits for the next attack tick.
        spellCooldownTimer -= timeMod;
      }
    } else {
      // Do Exotic Skill
      if (spellActiveTimer > 0) {
        spellActiveTimer -= timeMod;
        // Cooldown Count
      } else if (spellCooldownTimer > 0) {
        spellCooldownTimer -= timeMod;
        // Ready 
        if (spellCooldownTimer <= 0) {
          spellActiveTimer = 15;
          spellCooldownTimer = getExoticCooldownTime ();

          // Animation
          animator.Play ("Spell");

          // Exotic Melee 
          if (subClass.towerID == 191) {
            UIManager.Instance.exoticSkillMelee.SetActive (true);

            // Exotic Range 
          } else if (subClass.towerID == 291) {
            UIManager.Instance.exoticSkillRange.SetActive (true);

            // Exotic Mage 
          } else if (subClass.towerID == 391) {
            UIManager.Instance.exoticSkillMage.SetActive (true);
          }
        }
      }
      return;
    }

    // Check Attack Timer
    if (attSpeedTimer < 10) {
      // Growth stops once the timer reaches 10, so an idle tower fires as soon as a target appears
      // without storing up extra attacks.
      attSpeedTimer += timeMod;
    }

    // Dump if has no target
    if (targetEnemy == null || targetEnemy.currHp <= 0) {
      // Clearing first drops a dead target, so the search is not blocked by the skip rule for the
      // current target.
      targetEnemy = null;
      // Attempt to Find/Replace Enemy
      targetEnemy = getTargetEnemy ();
    }
    // Still doesn't have an enemy
    if (targetEnemy == null) {
      // Attempt to Find/Replace Enemy
      targetEnemy = getTargetEnemy ();
      // When the search finds nothing, this frame ends here and the attack waits for a later
      // frame.
      return;
    }

    // Exit from distance
    if (targetEnemy != null) {
      Vector3 diff = targetEnemy.transform.position - transform.position;
      if (diff.magnitude > getRange (false)) {
        // A target that leaves range is dropped, and the search runs on the next frame.
        targetEnemy = null;
        return;
      }
    }

    // Check Focus Target
    Enemy focusEnemy = TowerManager.Instance.focusEnemy;
    // Unlike getTargetEnemy, this override ignores shieldType and isInGameArea; it only requires
    // the focus enemy to be alive and in range.
    if (focusEnemy != null && focusEnemy.currHp > 0) {
      if (focusEnemy != targetEnemy) {
        if ((focusEnemy.transform.position - transform.position).magnitude <= getRange (false)) {
          targetEnemy = focusEnemy;
        }
      }
    }

    // Aim at enemy
    transform.localRotation = UtilityMethods.SmoothlyLook (transform, new Vector3 (targetEnemy.transform.position.x, transform.position.y, targetEnemy.transform.position.z));

    // Fire Ability
    if (attSpeedTimer >= getAttSpeed (false)) {
      // Reset Timer
      attSpeedTimer = 0;

      // Attack
      attackEnemy ();

      // Fire Off Special Ability
      if (spellCooldownTimer <= 0) {
        isCastingSpell = true;
        spellCooldownTimer = getSpellCooldownTime (false);
        GameObject effectObj = UIManager.Instance.getPoolObject (UIManager.Instance.useSpellParticlesPool);
        // getPoolObject may return null, in which case the cast proceeds without the visual
        // effect.
        if (effectObj != null) {
          effectObj.transform.position = new Vector3 (transform.position.x, 0.1f, transform.position.z);
          effectObj.SetActive (true);
        }

        // Mission - Hero Skills
        if (GameManager.Instance.m4Num == 3) {
          // Only the first mission slot whose type is 3 is counted, because of the else-if chain.
          GameManager.Instance.m4CurrVal++;
        } else if (GameManager.Instance.m5Num == 3) {
          GameManager.Instance.m5CurrVal++;
        } else if (GameManager.Instance.m6Num == 3) {
          GameManager.Instance.m6CurrVal++;
        }
        GameManager.Instance.statHeroSkillsUsed++;
        GameManager.Instance.checkMissionCompletion ();
      }
    }

  }
}
