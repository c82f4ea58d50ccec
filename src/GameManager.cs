/*
 * Holds the player's whole save state as public fields, converts it to and from JSON, and drives
 * wave progression, timers and server checks through one singleton. completedWave records stats,
 * missions and tournament score for the finished wave. It then advances onWaveNum, grows
 * baseEnemyHp and asks EnemyManager to spawn the next wave. Each real second Update counts play
 * time and countdowns; every 20 seconds it calls checkTimes, which fetches PlayFab server time and
 * title data to seed dates and set event buttons, and every 60 seconds it uploads leaderboard
 * statistics. Skill active and cooldown timers drain by speed-scaled frame time and are drawn onto
 * four skill slots.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Prime31;
using System.Linq;
using PlayFab;
using PlayFab.ClientModels;
using System;

/// <summary>
/// Every public field of a type JsonUtility supports goes into the JSON from saveData and is
/// matched by name in loadData. Adding, renaming or removing one therefore changes the save format,
/// and a renamed field loses its stored value. Fields marked NonSerialized and the private timers
/// hold runtime state only.
/// </summary>
public class GameManager : MonoBehaviour {  //script to track all the player's data
	/// <summary>
	/// Assigned in Awake. Fields are read both directly and through Instance, so the code assumes a
	/// single GameManager exists.
	/// </summary>
	public static GameManager Instance;
	private const int day1 = 0;  //for checking how many days since install
	private const int day2 = 3;
	//Analytics
	[Header("Analytics")]
	public bool hasAcceptedEULA;
	public bool hasRatedGame;
	public bool hasAskedToRate;
	//General
	[Header("General")]
	public string playerName;
	public int onVersionNum;
	/// <summary>
	/// Set by checkTimes when stats pass fixed limits, and saved with the rest of the state. While
	/// true, updateLeaderboards sends nothing and updateTournLeaderboards submits a score of 0.
	/// </summary>
	public bool isAutoBanned;
	//Resources
	[Header("Resources")]
	public int resGold;
	public int resGems;
	public int resBps;
	public int resOrbs;
	/// <summary>
	/// Gift rewards read from the GiftKeys title-data key are added here.
	/// </summary>
	public int resSps;
	/// <summary>
	/// Kept as DateTime text and read back with Convert.ToDateTime, so the text uses the current
	/// culture's format. clickedGiftReward pays at most one gift per server calendar day against
	/// it.
	/// </summary>
	public string lastGiftDate;
	//Map
	[Header("Maps")]
	public int onMapNum;
	/// <summary>
	/// Raised by completedWave, by several waves at once in boss rush. It stops advancing at 20000.
	/// </summary>
	public int onWaveNum;
	/// <summary>
	/// Both flags are cleared by completedWave each time waves advance.
	/// </summary>
	public bool waveAttempted;
	public bool movedTower;
	//Skill Tree
	[Header("Skill Tree")]
	public int generalTree1;
	public int generalTree2;
	public int generalTree3;
	public int generalTree4;
	public int generalTree5;
	public int generalTree6;
	public int generalTree7;
	public int exotic1Tree1;
	public int exotic1Tree2;
	public int exotic1Tree3;
	public int exotic1Tree4;
	public int exotic1Tree5;
	public int exotic1Tree6;
	public int exotic2Tree1;
	public int exotic2Tree2;
	public int exotic2Tree3;
	public int exotic2Tree4;
	public int exotic2Tree5;
	public int exotic2Tree6;
	public int exotic3Tree1;
	public int exotic3Tree2;
	public int exotic3Tree3;
	public int exotic3Tree4;
	public int exotic3Tree5;
	public int exotic3Tree6;
	//Enemies
	[Header("Enemies")]
	public double baseEnemyHp;
	/// <summary>
	/// Copy of baseEnemyHp taken when a new record wave is completed. Epic boss HP is 35 times this
	/// value and bounty HP 75 to 125 times it, so raising the record raises both.
	/// </summary>
	public double baseHpAtHighestWave;
	//Boss Rush
	[Header("Boss Rush")]
	public int maxBossRushWave;
	//Collections
	[Header("Hero Collections")]
	public int heroColl1;
	public int heroColl2;
	public int heroColl3;
	public int heroColl4;
	public int heroColl5;
	public int heroColl6;
	public int heroColl7;
	public int heroColl8;
	//Auras
	[Header("Auras")]
	public int auraLvl1;
	public int auraLvl2;
	public int auraLvl3;
	public int auraLvl4;
	public int auraLvl5;
	public int auraLvl6;
	public int auraLvl7;
	public int auraLvl8;
	/// <summary>
	/// Each level of this aura cuts every skill's maximum cooldown by 2% in
	/// getMaxSkillCooldownTime.
	/// </summary>
	public int auraLvl9;
	public int auraLvl10;
	public int auraLvl11;
	public int auraLvl12;
	//Artifacts
	[Header("Artifacts")]
	public int artNextLvl;
	public int artLvl1;
	public int artLvl2;
	public int artLvl3;
	public int artLvl4;
	public int artLvl5;
	public int artLvl6;
	public int artLvl7;
	public int artLvl8;
	public int artLvl9;
	public int artLvl10;
	//IAPs
	[Header("IAPs")]
	public bool iap2xAdRewards;
	/// <summary>
	/// When true, the end of a temporary video speed boost leaves settings2xSpeed as it is instead
	/// of dropping it to 1.15.
	/// </summary>
	public bool iap2xGameSpeed;
	public int iap2xSpeedTemp; //time on temp 2x speed when watching a video
	public bool iap2xGoldDrop;
	public bool iap2xHeroDamage;
	public bool iap2xRarerHeroes;
	public bool iapSkipAds;
	public bool iapTournBoost;
	/// <summary>
	/// The three pack flags gate the offer buttons. completedWave shows them at wave 15, and Update
	/// hides them once play time passes 3, 8 and 24 hours respectively.
	/// </summary>
	public bool iapStarterPack;
	public bool iapProPack;
	public bool iapEpicPack;
	public bool iapOfflineGold;
	public bool iapAdsBundle;
	public bool iapSlayerBundle;
	public bool iapProgressBundle;
	//Offline Gold
	[Header("Offline Gold")]
	public string lastPlayTime;
	//Daily Play
	[Header("Daily Play")]
	public string dailyPlayNextTime;
	public int dailyPlayConsecDays;
	//Bounty
	[Header("Bounties")]
	public int bountySpawns;
	/// <summary>
	/// Marks the server day a bounty spawn was last granted. checkTimes adds one to bountySpawns on
	/// any later day and restamps this date, so several missed days still add only one spawn.
	/// </summary>
	public string bountyLastDate;
	/// <summary>
	/// Runtime only: saveData does not write it and loadData leaves it as is. checkTimes or
	/// notConnectedUiAdjustments recompute it each session.
	/// </summary>
	[System.NonSerialized]
	public int bountyStatus;
	//1 - off     3 - live     4 - not connected
	public int bountyEnemy;
//0 - Khargol     1 - Scourgemaw     2 - Zulrajas     3 - Duklauk
public double bountyCurrHp;
	/// <summary>
	/// bountyCurrHp starts at this value. Once bountyCurrHp is zero or less, the next successful
	/// checkTimes rolls a new bounty through getNewBounty.
	/// </summary>
	public double bountyMaxHp;
	[System.NonSerialized]
	public bool bountyIsSpawned;
	/// <summary>
	/// Cleared by getNewBounty so every new bounty starts unhealed.
	/// </summary>
	public bool bountyBoss1Healed;
	//Event
	[Header("Tournament")]
	public bool tournClaimedReward;
	/// <summary>
	/// Set true by checkTimes only when the player joined today's tournament. While it is true,
	/// completedWave adds to tournScore and Update uploads the score every 30 seconds.
	/// </summary>
	[System.NonSerialized]
	public bool tournActive;
	public int tournBracket; //1 - Million+     2 - 100k+     3 - 10k+     4 - 5k+
	/// <summary>
	/// For tournament type 1 this keeps the best of 100000 × wave + (86400 − statCurrRunTime). For
	/// type 2 it gains one per completed wave.
	/// </summary>
	public int tournScore;
	/// <summary>
	/// The day the player last joined. checkTimes compares it with tournOnDate by calendar day to
	/// choose between Play, On, Claim and N/A.
	/// </summary>
	public string tournLastDate;
	/// <summary>
	/// Filled from the TournamentDate title-data key on each successful checkTimes. It starts empty
	/// in every session until that call returns.
	/// </summary>
	[System.NonSerialized]
	public string tournOnDate;
	[System.NonSerialized]
	public int tournOnType; //1 - highest wave    2 - most gold kills
	[System.NonSerialized]
	//1 - play     2 - on     3 - claim      4 - N/A      5 - not connected
	public int tournStatus;
	//Challenge Map
	[Header("Challenge Map")]
	public string challengeMapNextDate;
	public int challengeMapKillRecord;
	//Epic Boss
	[Header("Epic Boss")]
	public string epicBossNextTime;
	public int epicBossNum;
	/// <summary>
	/// completedWave compares this for exact equality with calcEpicBossMaxHp. An untouched boss is
	/// rescaled to the new maximum after a record wave, while a damaged one keeps its HP.
	/// </summary>
	public double epicBossHp;
	//Orc Horde
	[Header("Orc Horde")]
	public int orcHordeNextTime;
	/// <summary>
	/// Seconds left of a running orc horde. This value starts at zero each session, and while it is
	/// positive Update shows it instead of the cooldown.
	/// </summary>
	[System.NonSerialized]
	public int orcHordeActiveTime;
	//Video Ads
	[Header("Video Ads")]
	public int adMilestones;
	public int adsWatched;
	//Research
	[Header("Research")]
	public int resLvlDamage;
	public int resLvlAttSpeed;
	public int resLvlCritChance;
	public int resLvlCritDamage;
	public int resLvlRange;
	public int resLvlSpellCd;
	public int resLvlSkill1;
	public int resLvlSkill2;
	public int resLvlSkill3;
	public int resLvlSkill4;
	/// <summary>
	/// Each level above 1 adds 0.25 seconds to skill 5's active time in getMaxSkillActiveTime.
	/// </summary>
	public int resLvlSkill5;
	public int resLvlSkill6;
	public int resLvlSkill7;
	public int resLvlSkill8;
	//Cards
	[Header("Tourney Cards")]
	public int cardAllDmg1;
	public int cardAllDmg2;
	public int cardAllDmg3; // 3-3% flat damage
	public int cardAllDmg4;
	public int cardAllDmg5;
	public int cardMeleeDmg1;
	public int cardMeleeDmg2;
	public int cardMeleeDmg3; // 3-6% flat damage
	public int cardMeleeDmg4;
	public int cardMeleeDmg5;
	public int cardRangeDmg1;
	public int cardRangeDmg2;
	public int cardRangeDmg3; // 3-6% flat damage
	public int cardRangeDmg4;
	public int cardRangeDmg5;
	public int cardMageDmg1;
	public int cardMageDmg2;
	public int cardMageDmg3; // 3-6% flat damage
	public int cardMageDmg4;
	public int cardMageDmg5;
	public int cardCritChance1;
	public int cardCritChance2;
	public int cardCritChance3; // 3-5% flat damage
	public int cardCritChance4;
	public int cardCritChance5;
	public int cardCritDmg1;
	public int cardCritDmg2;
	public int cardCritDmg3; // 3-7% flat damage
	public int cardCritDmg4;
	public int cardCritDmg5;
	public int cardRange1;
	public int cardRange2;
	public int cardRange3; // 3-4% flat grow
	public int cardRange4;
	public int cardRange5;
	public int cardBaseGold1;
	public int cardBaseGold2;
	public int cardBaseGold3;
	public int cardBaseGold4;
	public int cardBaseGold5;
	public int card3xGold1;
	public int card3xGold2;
	public int card3xGold3; // 3-6% growth
	public int card3xGold4;
	public int card3xGold5;
	public int cardOfflineGold1;
	public int cardOfflineGold2;
	public int cardOfflineGold3; // 3-10% growth
	public int cardOfflineGold4;
	public int cardOfflineGold5;
	public int cardBossGold1;
	public int cardBossGold2;
	public int cardBossGold3; // 3-12% growth
	public int cardBossGold4;
	public int cardBossGold5;
	public int cardBossScrolls1;
	public int cardBossScrolls2;
	public int cardBossScrolls3; // 3-25% growth
	public int cardBossScrolls4;
	public int cardBossScrolls5;
	public int cardBossGems1;
	public int cardBossGems2;
	public int cardBossGems3; // 3-50% growth
	public int cardBossGems4;
	public int cardBossGems5;
	public int cardHordeGold1;
	public int cardHordeGold2;
	public int cardHordeGold3; // 3-25% growth
	public int cardHordeGold4;
	public int cardHordeGold5;
	public int cardEpicBossRes1;
	public int cardEpicBossRes2;
	public int cardEpicBossRes3; // 3-15% growth
	public int cardEpicBossRes4;
	public int cardEpicBossRes5;
	/// <summary>
	/// A level N in this card tier adds N bonus bps per new record wave in completedWave.
	/// </summary>
	public int cardWaveScrolls1;
	public int cardWaveScrolls2;
	public int cardWaveScrolls3;
	public int cardWaveScrolls4;
	public int cardWaveScrolls5;
	public int cardMissionGems1;
	public int cardMissionGems2;
	public int cardMissionGems3;
	public int cardMissionGems4;
	public int cardMissionGems5;
	public int cardChallengeHp1;
	public int cardChallengeHp2;
	public int cardChallengeHp3; //3-10% more enemy hp
	public int cardChallengeHp4;
	public int cardChallengeHp5;
	public int cardChallengeOrbs1;
	public int cardChallengeOrbs2;
	public int cardChallengeOrbs3; // 3-15% growth
	public int cardChallengeOrbs4;
	public int cardChallengeOrbs5;
	public int cardBossRushWave1;
	public int cardBossRushWave2;
	public int cardBossRushWave3; // 3-8% bigger bps
	public int cardBossRushWave4;
	public int cardBossRushWave5;
	public int cardRarestHero1;
	public int cardRarestHero2;
	public int cardRarestHero3; // starting hero is 2-3 tier higher
	public int cardRarestHero4;
	public int cardRarestHero5;
	public int cardTierExp1;
	public int cardTierExp2;
	public int cardTierExp3; // 3-5% more hero exp
	public int cardTierExp4;
	public int cardTierExp5; 
	//Skills
	[Header("Skills")]
	public int useSkillNum1; //which skill is active in each skill slot
	/// <summary>
	/// Each slot holds a skill number from 1 to 8, which indexes the skillCooldown and skillActive
	/// fields through the getters. A value of 0 makes Update leave that slot's button alone.
	/// </summary>
	public int useSkillNum2;
	public int useSkillNum3;
	public int useSkillNum4;
	[System.NonSerialized]
	public float useSkillCooldown1; //cached to make the skill cooldown logic cleaner, and not overlap with the skill active time
	[System.NonSerialized]
	public float useSkillCooldown2;
	[System.NonSerialized]
	public float useSkillCooldown3;
	[System.NonSerialized]
	public float useSkillCooldown4;
	public float skillCooldown1; //time left on skill's total cooldown
	public float skillCooldown2;
	public float skillCooldown3;
	public float skillCooldown4;
	public float skillCooldown5;
	public float skillCooldown6;
	public float skillCooldown7;
	public float skillCooldown8;
	[System.NonSerialized]
	public float skillActive1; //time left that the skill is active
	[System.NonSerialized]
	public float skillActive2;
	[System.NonSerialized]
	public float skillActive3;
	[System.NonSerialized]
	public float skillActive4;
	[System.NonSerialized]
	public float skillActive5;
	[System.NonSerialized]
	public float skillActive6;
	[System.NonSerialized]
	public float skillActive7;
	[System.NonSerialized]
	public float skillActive8;
	//Missions
	[Header("Missions")]
	public int m1Num;
	/// <summary>
	/// Each of the nine mission slots has a type number, a progress value and a target, and
	/// checkMissionCompletion flags a slot once progress reaches its target. Type 3 in slots 7 to 9
	/// is raised to the wave reached by completedWave. Type 1 in slots 4 to 6 gains one per second
	/// in Update.
	/// </summary>
	public int m1CurrVal;
	public int m1NeedVal;
	public int m2Num;
	public int m2CurrVal;
	public int m2NeedVal;
	public int m3Num;
	public int m3CurrVal;
	public int m3NeedVal;
	public int m4Num;
	public int m4CurrVal;
	public int m4NeedVal;
	public int m5Num;
	public int m5CurrVal;
	public int m5NeedVal;
	public int m6Num;
	public int m6CurrVal;
	public int m6NeedVal;
	public int m7Num;
	public int m7CurrVal;
	public int m7NeedVal;
	public int m8Num;
	public int m8CurrVal;
	public int m8NeedVal;
	public int m9Num;
	public int m9CurrVal;
	public int m9NeedVal;
	//Settings
	[Header("Settings")]
	public float settings2xSpeed;
	public bool settingsSpeedyWaves;
	public bool settingsAutoRestart;
	public bool settingsSounds;
	public bool settingsMusic;
	public int settingsLanguage;
	//Achievements
	[Header("Achievements")]
	public int achLvl0;
	/// <summary>
	/// Each achievement level selects a threshold in getAchNeededValues. Levels 0 to 6 have
	/// targets, and any other level yields 0, which checkMissionCompletion treats as nothing left
	/// to earn.
	/// </summary>
	public int achLvl1;
	public int achLvl2;
	public int achLvl3;
	public int achLvl4;
	public int achLvl5;
	public int achLvl6;
	public int achLvl7;
	public int achLvl8;
	public int achLvl9;
	public int achLvl10;
	public int achLvl11;
	public int achLvl12;
	public int achLvl13;
	//Ach Stats
	[Header("Ach Stats")]
	public int statTimePlayed;
	/// <summary>
	/// Only rises, in completedWave. It gates the epic boss at 25, the challenge map at 80 and
	/// bounties at 500, and a value above 20000 triggers the ban in checkTimes.
	/// </summary>
	public int statHighestWave;
	public int statMissionsCompleted;
	public int statEnemiesKilled;
	public int statMiniBossesKilled;
	public int statBossesKilled;
	public int statChestsKilled;
	public int statEpicBossesKilled;
	public int statOrcHordeKills;
	public int statCritHits;
	public int statHeroSkillsUsed;
	public int statPowerSpellsUsed;
	public int statHeroLevels;
	public int statLevelMilestones;
	public int statHeroTiers;
	public int statHeroCollections;
	//Misc Stats
	[Header("Misc Stats")]
	public int statPrestiges;
	public int statTotalWaves;
	public int statGoldEarned;
	public int statBpsEarned;
	public int statGemsEarned;
	public int statHeroesUnlocked;
	public int statMoneySpent;
	/// <summary>
	/// Counted each second alongside statTimePlayed. The type 1 tournament score subtracts it from
	/// 86400, so a faster run scores higher at the same wave.
	/// </summary>
	public int statCurrRunTime;
	//Leaderboards
	[Header("Leaderboards")]
	public int leadHighestWave;
	/// <summary>
	/// This counter and the ones after it are reduced by the amounts uploaded after each successful
	/// updateLeaderboards. They therefore hold only the gain since the last upload. leadHighestWave
	/// is instead overwritten with each completed wave.
	/// </summary>
	public int leadTotalWaves;
	public int leadEnemiesKilled;
	public int leadChalMapKills;
	public int leadEpicBossKills;
	public int leadOrcHordeKills;
	public int leadMoneyDaily;
	//Versions
	[Header("Versions")]
	public int hasV2;
	public int hasV3;
	public int hasV4;
	public int hasV5;
	public int hasV6;
	public int hasV7;
	public int hasV8;
	public int hasV9;
	/// <summary>
	/// Server time from the last successful GetTime. It is not advanced between calls, so
	/// clickedGiftReward and the countdowns use a value that can lag by up to the checkTimes
	/// interval.
	/// </summary>
	[System.NonSerialized]
	[Header("Misc")]
	public DateTime currTime;
	/// <summary>
	/// These timers accumulate unscaled Time.deltaTime, so play-time counting and network calls
	/// ignore settings2xSpeed.
	/// </summary>
	float timePlayedTimer;
	float timeCheckTimer;
	float updateTournLeaderboardsTimer;
	/// <summary>
	/// Starting at 60 makes the first connected frame upload leaderboards at once instead of a
	/// minute later.
	/// </summary>
	float updateLeaderboardsTimer = 60;
	/// <summary>
	/// Serialized one-shot flags, so the hard mode and challenge mode panels each appear once per
	/// save.
	/// </summary>
	public bool hasShowedHardPanel;
	public bool hasShowedChalPanel;
	/// <summary>
	/// Runs in Awake so Instance is set before other scripts use it from their Start methods.
	/// </summary>
	void Awake()
	{
		Instance = this;
	}
	/// <summary>
	/// Saves with true on quit. The save after each wave passes false.
	/// </summary>
	void OnApplicationQuit()
	{
		DataManager.Instance.saveData(true);  //save the game when someone quits the app
	}
	/// <summary>
	/// Writes every serializable public field to JSON. It skips NonSerialized fields and the
	/// private timers, so those never reach the save.
	/// </summary>
	public string saveData()
	{
		return JsonUtility.ToJson(this);
	}
	/// <summary>
	/// FromJsonOverwrite is used because a MonoBehaviour cannot be created by FromJson. Fields
	/// missing from an older save keep their current in-memory values.
	/// </summary>
	public void loadData(string _loadData)
	{
		JsonUtility.FromJsonOverwrite(_loadData, this);
	}

	/// <summary>
	/// Runs once per cleared wave, and the order matters. Stats, the record bonus and tournament
	/// score use the wave just cleared. The 20000 cap returns before advancing or saving. Only
	/// after that is onWaveNum raised and baseEnemyHp grown, followed by the spawn and the save.
	/// </summary>
	public void completedWave()
	{
		statTotalWaves++;  //stats track
		leadTotalWaves++;
		// Each pack is offered at wave 15 only if not yet bought and total play time is under 3, 8
		// or 24 hours respectively.
		if (onWaveNum == 15)
		{  //show purchaseable iaps
			if (Instance.iapStarterPack == false && Instance.statTimePlayed < (60*60*3))
			{
				UIManager.Instance.packStarterButton.SetActive(true);
			}
			if (Instance.iapProPack == false && Instance.statTimePlayed < (60 * 60 * 8))
			{
				UIManager.Instance.packProButton.SetActive(true);
			}
			if (Instance.iapEpicPack == false && Instance.statTimePlayed < (60 * 60 * 24))
			{
				UIManager.Instance.packEpicButton.SetActive(true);
			}
		}

		//mission tracking
		if (m7Num == 3)
		{
			// Progress keeps the largest wave reached. Because of the else-if chain, only the
			// first of slots 7, 8 and 9 whose type is 3 is updated.
			if (onWaveNum > m7CurrVal)
			{
				m7CurrVal = onWaveNum;
			}
		}
		else if (m8Num == 3)
		{
			if (onWaveNum > m8CurrVal)
			{
				m8CurrVal = onWaveNum;
			}
		}
		else if (m9Num == 3)
		{
			if (onWaveNum > m9CurrVal)
			{
				m9CurrVal = onWaveNum;
			}
		}

		//data collecting for leaderboards purposes and other graphs/info on how far the player is reaching
		leadHighestWave = onWaveNum;
		// statHighestWave only rises, so the bonus below is paid once per new record wave.
		if (onWaveNum > statHighestWave)
		{
			statHighestWave = onWaveNum;
			bool epicBossAtFullHp = false;
			// Tested before baseHpAtHighestWave changes, because calcEpicBossMaxHp reads it. A
			// boss still at full HP is then lifted to the new maximum.
			if (epicBossHp == calcEpicBossMaxHp())
			{
				epicBossAtFullHp = true;
			}
			// Taken before the wave advance below, so it is the HP base of the record wave itself.
			baseHpAtHighestWave = baseEnemyHp;
			if (epicBossAtFullHp)
			{
				epicBossHp = calcEpicBossMaxHp();
			}
			//highest wave bonus bps
			int bonusBps = 1;
			// The bonus is 1 plus each card level times its tier. For example, cardWaveScrolls1 =
			// 2 and cardWaveScrolls3 = 1 give 1 + 2 + 3 = 6 bps.
			bonusBps += Instance.cardWaveScrolls1;
			bonusBps += (Instance.cardWaveScrolls2 * 2);
			bonusBps += (Instance.cardWaveScrolls3 * 3);
			bonusBps += (Instance.cardWaveScrolls4 * 4);
			bonusBps += (Instance.cardWaveScrolls5 * 5);
			resBps += bonusBps;
			UIManager.Instance.updateResourcePanel();
			Instance.statBpsEarned += bonusBps;
			UIManager.Instance.highestWavePanelText.text = "+" + bonusBps.ToString();
			UIManager.Instance.highestWavePanel.SetActive(true);
		}
		if (tournActive == true)
		{
			if (tournOnType == 1)
			{
				// Wave dominates, and unused seconds of a day break ties. Wave 300 reached after
				// 3600 seconds scores 30,000,000 + 82,800 = 30,082,800. Only a higher score
				// replaces tournScore.
				int tournCurrScore = 100000 * onWaveNum + (86400 - statCurrRunTime);
				if (tournCurrScore > tournScore)
				{
					tournScore = tournCurrScore;
				}
			}
			else if (tournOnType == 2)
			{
				tournScore++;
			}
		}
		// Runs after the mission and record updates above, so the notification dots reflect them.
		checkMissionCompletion();

		// the wave math now: //
		if (onWaveNum == 20000) //max waves
		{
			// At wave 20000 the same wave is spawned again. The method returns without advancing,
			// growing HP or saving.
			EnemyManager.Instance.spawnNewWave();
			return;
		}

		//show panel for every 50 waves
		if (onWaveNum % 50 == 0 && UIManager.Instance.bossRushActive == 0)
		{
			UIManager.Instance.wave50MilestonePanel.SetActive(true);
		}
		//check for new artifacts
		UIManager.Instance.checkForNewArtifact();
		int wavesToAdvance = 1; //many waves to do (1 waves only for normal game mode)
		//boss rush
		if (UIManager.Instance.bossRushActive > 0)
		{
			// Steps to the next multiple of bossRushActive. With 5 and wave 12 it advances 3 waves
			// to 15, and from wave 15 it advances 5 to 20.
			wavesToAdvance = UIManager.Instance.bossRushActive - (onWaveNum % UIManager.Instance.bossRushActive);
		}
		for (int i = 0; i < wavesToAdvance; i++)
		{
			onWaveNum++;
			// Each step adds (2 + multiplyBase × all factors) × wave. For wave 60, multiplyBase is
			// 3 and only factor2 exceeds 1, at 2, giving (2 + 6) × 60 = 480. Below wave 20 the
			// term is just 2 × wave. The factors are integer-divided step functions, so HP growth
			// jumps at each threshold. calcNewEnemyHp repeats this formula and must be kept in
			// step with it.
			int multiplyBase = (onWaveNum / 20);
			//wave 20
			int factor1 = 1;
			//wave 50
			//x2 starting from 50
			int factor2 = 1 + (onWaveNum / 50) * 1;
			//wave 120 
			int factor3 = 1 + (onWaveNum / 120) * 1;
			int factor4 = 1 + (onWaveNum / 250) * 2;
			int factor5 = 1 + (onWaveNum / 400) * 2;
			int factor6 = 1 + (onWaveNum / 750) * 3;
			int factor7 = 1 + (onWaveNum / 1000) * 3;
			//after wave 2000
			int factor8 = 1;
			if (onWaveNum >= 2000)
			{
				int wavesPast = onWaveNum - 2000;
				factor8 = 2 + ((wavesPast / 200) * 2);
			}
			//after wave 3500
			int factor9 = 1;
			if (onWaveNum >= 3500)
			{
				int wavesPast = onWaveNum - 3500;
				factor9 = 3 + ((wavesPast / 150) * 3);
			}
			//after wave 5000
			int factor10 = 1;
			if (onWaveNum >= 5000)
			{
				int wavesPast = onWaveNum - 5000;
				factor10 = 4 + ((wavesPast / 100) * 4);
			}
			//after wave 10000
			int factor11 = 1;
			if (onWaveNum >= 10000)
			{
				int wavesPast = onWaveNum - 10000;
				factor11 = 5 + ((wavesPast / 100) * 5);
			}
			//after wave 12500
			int factor12 = 1;
			if (onWaveNum >= 12500)
			{
				int wavesPast = onWaveNum - 12500;
				factor12 = 6 + ((wavesPast / 100) * 6);
			}
			//after wave 15000
			int factor13 = 1;
			if (onWaveNum >= 15000)
			{
				int wavesPast = onWaveNum - 15000;
				factor13 = 7 + ((wavesPast / 100) * 7);
			}
			//after wave 17500
			int factor14 = 1;
			if (onWaveNum >= 17500)
			{
				int wavesPast = onWaveNum - 17500;
				factor14 = 10 + ((wavesPast / 100) * 10);
			}
			// The product is computed in single precision, then widened to double and rounded to a
			// whole number.
			double newEnemyHp = (2f + ((float)multiplyBase * factor1 * factor2 * factor3 * factor4 * factor5 * factor6 * factor7 * factor8 * factor9 * factor10 * factor11 * factor12 * factor13 * factor14)) * onWaveNum;
			newEnemyHp = Math.Round(newEnemyHp, 0);
			// baseEnemyHp is the running sum of these terms, so it grows by one term for every
			// wave stepped over.
			baseEnemyHp += newEnemyHp;
		}
		// Reset for the new wave.
		waveAttempted = false;
		movedTower = false;
		// The flags make each panel appear only the first time the wave passes 600 and 2500
		// respectively.
		if (onWaveNum > 600 && hasShowedHardPanel == false)
		{
			UIManager.Instance.hardModePanel.SetActive(true);
			hasShowedHardPanel = true;
		}
		if (onWaveNum > 2500 && hasShowedChalPanel == false)
		{
			UIManager.Instance.chalModePanel.SetActive(true);
			hasShowedChalPanel = true;
		}
		// Runs after onWaveNum and baseEnemyHp are updated, so the UI, the spawn and the save all
		// see the new wave.
		UIManager.Instance.updateBossRushButton();
		EnemyManager.Instance.spawnNewWave();
		UIManager.Instance.updateWavePanel();
		DataManager.Instance.saveData(false);
	}
	/// <summary>
	/// Only sets notification dots. It looks for any mission whose progress has reached its target
	/// and any achievement whose current threshold is met. It then shows or hides the outer dots
	/// and the inner mission and achievement dots, and changes no progress.
	/// </summary>
	public void checkMissionCompletion()
	{
		// The else-if chains stop at the first match, since one ready entry is enough to show a
		// dot.
		bool hasAchievement = false;
		// Each achievement test also requires a non-zero threshold. An achievement beyond level 6,
		// whose threshold is 0, therefore never counts as ready. The boss achievement sums
		// mini-boss and boss kills.
		bool hasMission = false;

		//missions
		if (m1CurrVal >= m1NeedVal)
		{
			hasMission = true;
		}
		else if (m2CurrVal >= m2NeedVal)
		{
			hasMission = true;
		}
		else if (m3CurrVal >= m3NeedVal)
		{
			hasMission = true;
		}
		else if (m4CurrVal >= m4NeedVal)
		{
			hasMission = true;
		}
		else if (m5CurrVal >= m5NeedVal)
		{
			hasMission = true;
		}
		else if (m6CurrVal >= m6NeedVal)
		{
			hasMission = true;
		}
		else if (m7CurrVal >= m7NeedVal)
		{
			hasMission = true;
		}
		else if (m8CurrVal >= m8NeedVal)
		{
			hasMission = true;
		}
		else if (m9CurrVal >= m9NeedVal)
		{
			hasMission = true;
		}

		//achievements
		if (statTimePlayed >= getAchNeededValues(0) && getAchNeededValues(0) > 0)
		{
			hasAchievement = true;
		}
		else if (statHighestWave >= getAchNeededValues(1) && getAchNeededValues(1) > 0)
		{
			hasAchievement = true;
		}
		else if (statMissionsCompleted >= getAchNeededValues(2) && getAchNeededValues(2) > 0)
		{
			hasAchievement = true;
		}
		else if (statEnemiesKilled >= getAchNeededValues(3) && getAchNeededValues(3) > 0)
		{
			hasAchievement = true;
		}
		else if ((statMiniBossesKilled + statBossesKilled) >= getAchNeededValues(4) && getAchNeededValues(4) > 0)
		{
			hasAchievement = true;
		}
		else if (statChestsKilled >= getAchNeededValues(5) && getAchNeededValues(5) > 0)
		{
			hasAchievement = true;
		}
		else if (statEpicBossesKilled >= getAchNeededValues(6) && getAchNeededValues(6) > 0)
		{
			hasAchievement = true;
		}
		else if (statOrcHordeKills >= getAchNeededValues(7) && getAchNeededValues(7) > 0)
		{
			hasAchievement = true;
		}
		else if (statCritHits >= getAchNeededValues(8) && getAchNeededValues(8) > 0)
		{
			hasAchievement = true;
		}
		else if (statHeroSkillsUsed >= getAchNeededValues(9) && getAchNeededValues(9) > 0)
		{
			hasAchievement = true;
		}
		else if (statPowerSpellsUsed >= getAchNeededValues(10) && getAchNeededValues(10) > 0)
		{
			hasAchievement = true;
		}
		else if (statHeroLevels >= getAchNeededValues(11) && getAchNeededValues(11) > 0)
		{
			hasAchievement = true;
		}
		else if (statHeroTiers >= getAchNeededValues(12) && getAchNeededValues(12) > 0)
		{
			hasAchievement = true;
		}
		else if (statHeroCollections >= getAchNeededValues(13) && getAchNeededValues(13) > 0)
		{
			hasAchievement = true;
		}


		//update menu notification
		if (hasAchievement == true || hasMission == true)
		{
			// The outer dots show if either kind is ready, and the inner dots tell which kind.
			UIManager.Instance.uiMissionNotif.SetActive(true);
			UIManager.Instance.menuMissionNotif.SetActive(true);
			if (hasAchievement == true)
			{
				UIManager.Instance.innerAchieveNotif.SetActive(true);
			}
			else
			{
				UIManager.Instance.innerAchieveNotif.SetActive(false);
			}
			if (hasMission == true)
			{
				UIManager.Instance.innerMissionNotif.SetActive(true);
			}
			else
			{
				UIManager.Instance.innerMissionNotif.SetActive(false);
			}
		}
		else
		{
			UIManager.Instance.uiMissionNotif.SetActive(false);
			UIManager.Instance.menuMissionNotif.SetActive(false);
			UIManager.Instance.innerAchieveNotif.SetActive(false);
			UIManager.Instance.innerMissionNotif.SetActive(false);
		}
	}
	//gets the val of needed ach, this is so you can add/subtract
	public int getAchNeededValues(int achNum)
	{
		// Maps an achievement index from 0 to 13 and that achievement's level to a target count.
		// Index 0 is measured in seconds, so level 2 needs 60 × 60 × 12 = 43,200 s. An unknown
		// index or a level outside 0 to 6 falls through to 0.
		if (achNum == 0) //time played
		{
			if (achLvl0 == 0)
			{
				return 60 * 60;
			}
			else if (achLvl0 == 1)
			{
				return 60 * 60 * 6;
			}
			else if (achLvl0 == 2)
			{
				return 60 * 60 * 12;
			}
			else if (achLvl0 == 3)
			{
				return 60 * 60 * 24;
			}
			else if (achLvl0 == 4)
			{
				return 60 * 60 * 48;
			}
			else if (achLvl0 == 5)
			{
				return 60 * 60 * 72;
			}
			else if (achLvl0 == 6)
			{
				return 60 * 60 * 96;
			}
		}
		else if (achNum == 1) //highest wave
		{
			if (achLvl1 == 0)
			{
				return 15;
			}
			else if (achLvl1 == 1)
			{
				return 30;
			}
			else if (achLvl1 == 2)
			{
				return 50;
			}
			else if (achLvl1 == 3)
			{
				return 80;
			}
			else if (achLvl1 == 4)
			{
				return 120;
			}
			else if (achLvl1 == 5)
			{
				return 180;
			}
			else if (achLvl1 == 6)
			{
				return 250;
			}
		}
		else if (achNum == 2) //missions
		{
			if (achLvl2 == 0)
			{
				return 5;
			}
			else if (achLvl2 == 1)
			{
				return 15;
			}
			else if (achLvl2 == 2)
			{
				return 30;
			}
			else if (achLvl2 == 3)
			{
				return 50;
			}
			else if (achLvl2 == 4)
			{
				return 75;
			}
			else if (achLvl2 == 5)
			{
				return 105;
			}
			else if (achLvl2 == 6)
			{
				return 150;
			}
		}
		else if (achNum == 3) //enemies killed
		{
			if (achLvl3 == 0)
			{
				return 200;
			}
			else if (achLvl3 == 1)
			{
				return 1000;
			}
			else if (achLvl3 == 2)
			{
				return 10000;
			}
			else if (achLvl3 == 3)
			{
				return 50000;
			}
			else if (achLvl3 == 4)
			{
				return 250000;
			}
			else if (achLvl3 == 5)
			{
				return 750000;
			}
			else if (achLvl3 == 6)
			{
				return 2500000;
			}
		}
		else if (achNum == 4) //bosses
		{
			if (achLvl4 == 0)
			{
				return 10;
			}
			else if (achLvl4 == 1)
			{
				return 75;
			}
			else if (achLvl4 == 2)
			{
				return 250;
			}
			else if (achLvl4 == 3)
			{
				return 1000;
			}
			else if (achLvl4 == 4)
			{
				return 5000;
			}
			else if (achLvl4 == 5)
			{
				return 10000;
			}
			else if (achLvl4 == 6)
			{
				return 25000;
			}
		}
		else if (achNum == 5) //chests
		{
			if (achLvl5 == 0)
			{
				return 10;
			}
			else if (achLvl5 == 1)
			{
				return 75;
			}
			else if (achLvl5 == 2)
			{
				return 250;
			}
			else if (achLvl5 == 3)
			{
				return 1000;
			}
			else if (achLvl5 == 4)
			{
				return 5000;
			}
			else if (achLvl5 == 5)
			{
				return 10000;
			}
			else if (achLvl5 == 6)
			{
				return 25000;
			}
		}
		else if (achNum == 6) //epic bosses
		{
			if (achLvl6 == 0)
			{
				return 1;
			}
			else if (achLvl6 == 1)
			{
				return 3;
			}
			else if (achLvl6 == 2)
			{
				return 8;
			}
			else if (achLvl6 == 3)
			{
				return 15;
			}
			else if (achLvl6 == 4)
			{
				return 25;
			}
			else if (achLvl6 == 5)
			{
				return 45;
			}
			else if (achLvl6 == 6)
			{
				return 75;
			}
		}
		else if (achNum == 7) //orc horde kills
		{
			if (achLvl7 == 0)
			{
				return 100;
			}
			else if (achLvl7 == 1)
			{
				return 500;
			}
			else if (achLvl7 == 2)
			{
				return 1500;
			}
			else if (achLvl7 == 3)
			{
				return 5000;
			}
			else if (achLvl7 == 4)
			{
				return 10000;
			}
			else if (achLvl7 == 5)
			{
				return 20000;
			}
			else if (achLvl7 == 6)
			{
				return 50000;
			}
		}
		else if (achNum == 8) //crit hits
		{
			if (achLvl8 == 0)
			{
				return 250;
			}
			else if (achLvl8 == 1)
			{
				return 1000;
			}
			else if (achLvl8 == 2)
			{
				return 10000;
			}
			else if (achLvl8 == 3)
			{
				return 50000;
			}
			else if (achLvl8 == 4)
			{
				return 250000;
			}
			else if (achLvl8 == 5)
			{
				return 750000;
			}
			else if (achLvl8 == 6)
			{
				return 2500000;
			}
		}
		else if (achNum == 9) //hero skills used
		{
			if (achLvl9 == 0)
			{
				return 100;
			}
			else if (achLvl9 == 1)
			{
				return 500;
			}
			else if (achLvl9 == 2)
			{
				return 1500;
			}
			else if (achLvl9 == 3)
			{
				return 5000;
			}
			else if (achLvl9 == 4)
			{
				return 10000;
			}
			else if (achLvl9 == 5)
			{
				return 20000;
			}
			else if (achLvl9 == 6)
			{
				return 50000;
			}
		}
		else if (achNum == 10) //power spells used
		{
			if (achLvl10 == 0)
			{
				return 5;
			}
			else if (achLvl10 == 1)
			{
				return 20;
			}
			else if (achLvl10 == 2)
			{
				return 50;
			}
			else if (achLvl10 == 3)
			{
				return 100;
			}
			else if (achLvl10 == 4)
			{
				return 250;
			}
			else if (achLvl10 == 5)
			{
				return 500;
			}
			else if (achLvl10 == 6)
			{
				return 1000;
			}
		}
		else if (achNum == 11) //hero levels
		{
			if (achLvl11 == 0)
			{
				return 50;
			}
			else if (achLvl11 == 1)
			{
				return 250;
			}
			else if (achLvl11 == 2)
			{
				return 750;
			}
			else if (achLvl11 == 3)
			{
				return 2000;
			}
			else if (achLvl11 == 4)
			{
				return 5000;
			}
			else if (achLvl11 == 5)
			{
				return 10000;
			}
			else if (achLvl11 == 6)
			{
				return 25000;
			}
		}
		else if (achNum == 12) //hero tier
		{
			if (achLvl12 == 0)
			{
				return 1;
			}
			else if (achLvl12 == 1)
			{
				return 3;
			}
			else if (achLvl12 == 2)
			{
				return 8;
			}
			else if (achLvl12 == 3)
			{
				return 15;
			}
			else if (achLvl12 == 4)
			{
				return 25;
			}
			else if (achLvl12 == 5)
			{
				return 45;
			}
			else if (achLvl12 == 6)
			{
				return 75;
			}
		}
		else if (achNum == 13) //hero collections
		{
			if (achLvl13 == 0)
			{
				return 1;
			}
			else if (achLvl13 == 1)
			{
				return 3;
			}
			else if (achLvl13 == 2)
			{
				return 6;
			}
			else if (achLvl13 == 3)
			{
				return 10;
			}
			else if (achLvl13 == 4)
			{
				return 16;
			}
			else if (achLvl13 == 5)
			{
				return 24;
			}
			else if (achLvl13 == 6)
			{
				return 35;
			}
		}
		// Callers treat 0 as no further target. checkMissionCompletion skips it, while Update's
		// time-played test passes against it and so calls checkMissionCompletion every second.
		return 0;
	}
	/// <summary>
	/// Epic boss HP is 35 times the HP base of the highest completed wave.
	/// </summary>
	public double calcEpicBossMaxHp()
	{
		return baseHpAtHighestWave * 35;
	}	
	/// <summary>
	/// Adds the per-wave HP terms from startWave to endWave inclusive onto startHp, using the same
	/// factors as completedWave. completedWave adds the term for the wave it has just moved to, so
	/// matching an advance from wave w to v needs startWave w + 1. For example, startHp 0 over
	/// waves 19 to 20 gives 38 + 60 = 98. An endWave below startWave returns startHp unchanged.
	/// </summary>
	public double calcNewEnemyHp(double startHp, int startWave, int endWave)
	{
		double newHp = startHp;
		for (int i = startWave; i <= endWave; i++)
		{
			int multiplyBase = (i / 20);
			//wave 20
			int factor1 = 1;
			//wave 50
			//x2 starting from 50
			int factor2 = 1 + (i / 50) * 1;
			//wave 120 
			int factor3 = 1 + (i / 120) * 1;
			int factor4 = 1 + (i / 250) * 2;
			int factor5 = 1 + (i / 400) * 2;
			int factor6 = 1 + (i / 750) * 3;
			int factor7 = 1 + (i / 1000) * 3;
			//after wave 2000
			int factor8 = 1;
			if (i >= 2000)
			{
				int wavesPast = i - 2000;
				factor8 = 2 + ((wavesPast / 200) * 2);
			}
			//after wave 3500
			int factor9 = 1;
			if (i >= 3500)
			{
				int wavesPast = i - 3500;
				factor9 = 3 + ((wavesPast / 150) * 3);
			}
			//after wave 5000
			int factor10 = 1;
			if (i >= 5000)
			{
				int wavesPast = i - 5000;
				factor10 = 4 + ((wavesPast / 100) * 4);
			}
			//after wave 10000
			int factor11 = 1;
			if (i >= 10000)
			{
				int wavesPast = i - 10000;
				factor11 = 5 + ((wavesPast / 100) * 5);
			}
			//after wave 12500
			int factor12 = 1;
			if (i >= 12500)
			{
				int wavesPast = i - 12500;
				factor12 = 6 + ((wavesPast / 100) * 6);
			}
			//after wave 15000
			int factor13 = 1;
			if (i >= 15000)
			{
				int wavesPast = i - 15000;
				factor13 = 7 + ((wavesPast / 100) * 7);
			}
			//after wave 17500
			int factor14 = 1;
			if (i >= 17500)
			{
				int wavesPast = i - 17500;
				factor14 = 10 + ((wavesPast / 100) * 10);
			}
			double newEnemyHp = (2f + ((float)multiplyBase * factor1 * factor2 * factor3 * factor4 * factor5 * factor6 * factor7 * factor8 * factor9 * factor10 * factor11 * factor12 * factor13 * factor14)) * i;
			newEnemyHp = Math.Round(newEnemyHp, 0);
			newHp += newEnemyHp;
		}
		return newHp;
	}

	/// <summary>
	/// Uploads eight PlayFab statistics, and Update calls it every 60 seconds while connected. An
	/// auto-banned save sends nothing.
	/// </summary>
	public void updateLeaderboards()
	{
		if (isAutoBanned) { return; }

		UpdatePlayerStatisticsRequest request = new UpdatePlayerStatisticsRequest();
		request.Statistics = new List<StatisticUpdate>()
		{
			new StatisticUpdate
			{
				 StatisticName = "Highest Wave",
				 Value = leadHighestWave
			},
			new StatisticUpdate
			{
				 StatisticName = "Total Waves",
				 Value = leadTotalWaves
			},
			new StatisticUpdate
			{
				 StatisticName = "Enemies Killed",
				 Value = leadEnemiesKilled
			},
			new StatisticUpdate
			{
				 StatisticName = "Money Spent (Total)",
				 Value = statMoneySpent
			},
			new StatisticUpdate
			{
				StatisticName = "Money Spent (Daily)",
				Value = leadMoneyDaily
			},
			new StatisticUpdate
			{
				StatisticName = "Challenge Map Kills",
				Value = leadChalMapKills
			},
			new StatisticUpdate
			{
				StatisticName = "Epic Boss Kills",
				Value = leadEpicBossKills
			},
			new StatisticUpdate
			{
				StatisticName = "Orc Horde Kills",
				Value = leadOrcHordeKills
			}
		};
		PlayFabClientAPI.UpdatePlayerStatistics(request, result =>
		{
			Debug.Log("successfully updated leaderboards");
			// Only the amounts sent are taken off, so what was added while the request was out
			// goes with the next upload.
			leadTotalWaves -= request.Statistics[1].Value;
			leadEnemiesKilled -= request.Statistics[2].Value;
			leadChalMapKills -= request.Statistics[5].Value;
			leadEpicBossKills -= request.Statistics[6].Value;
			leadOrcHordeKills -= request.Statistics[7].Value;
			leadMoneyDaily -= request.Statistics[4].Value;
		},
		error =>
		{
			Debug.Log("failed to update leaderboards");
		});
	}

	/// <summary>
	/// Sends tournScore to a statistic named from "Tourn B" plus the bracket number; a banned save
	/// sends 0. Results and errors are ignored, so a failed upload waits for the next 30-second
	/// call from Update.
	/// </summary>
	public void updateTournLeaderboards()
	{
		string tempName = "Tourn B" + tournBracket.ToString();
		int tempScore = tournScore;
		if (Instance.isAutoBanned == true)
		{
			tempScore = 0;
		}
		UpdatePlayerStatisticsRequest request = new UpdatePlayerStatisticsRequest();
		request.Statistics = new List<StatisticUpdate>()
		{
			new StatisticUpdate
			{
				 StatisticName = tempName,
				 Value = tempScore
			}
		};
		PlayFabClientAPI.UpdatePlayerStatistics(request, result =>{ }, error =>{ });
	}

	/// <summary>
	/// Runs every 20 seconds while connected. It first applies the ban rules, then asks PlayFab for
	/// server time. On success it seeds empty dates, pays offline gold, refreshes the daily,
	/// challenge and epic boss buttons, and requests title data for tournament and bounty state. On
	/// a time error, or with no connection, it starts a new login and greys out the server-driven
	/// buttons.
	/// </summary>
	public void checkTimes()
	{
		bool isExceptionUser = false;
		// One specific PlayFab ID skips the limits and has any existing ban cleared.
		if (LoginManager.Instance.playFabID == "EXEMPT_PLAYFAB_ID")
		{
			isAutoBanned = false;
			isExceptionUser = true;
		}
		if (isExceptionUser == false)
		{
			// Bans when the record wave exceeds the 20000 cap or daily spend exceeds 800. It also
			// bans when at least 90000 bps or gems are held within the first 24 hours of play.
			if (statHighestWave > 20000 || leadMoneyDaily > 800 || (statTimePlayed < (60 * 60 * 24) && (resBps >= 90000 || resGems >= 90000)))
			{
				isAutoBanned = true;
			}
			if (isAutoBanned == true)
			{
				// While isConnectedPlayfab stays false, Update no longer calls checkTimes or the
				// uploads. clickedGiftReward also returns at once.
				LoginManager.Instance.isConnectedPlayfab = false;
				//disable the whole game for manipulating data
				return;
			}
		}
		if (LoginManager.Instance.isConnectedPlayfab == true)
		{
			PlayFabClientAPI.GetTime(new GetTimeRequest(), result => {
				LoginManager.Instance.isConnectedPlayfab = true;
				currTime = result.Time;
				Debug.Log("server time: " + currTime);

				// Empty dates are seeded from server time. Last play is set to now, so a fresh
				// save gets no offline gold. Daily play is set to the next midnight, and the epic
				// boss to now, so it is ready at once.
				if (lastPlayTime == "")
				{
					lastPlayTime = currTime.ToString();
				}
				if (dailyPlayNextTime == "")
				{
					dailyPlayNextTime = currTime.AddDays(1).Date.ToString();
				}
				if (epicBossNextTime == "")
				{
					epicBossNextTime = currTime.ToString();
				}
				if (tournLastDate == "")
				{
					// Set five days back with the reward marked claimed, so a new save starts with
					// nothing to claim.
					tournLastDate = currTime.AddDays(-5).Date.ToString();
					tournClaimedReward = true;
				}
				if (challengeMapNextDate == "")
				{
					challengeMapNextDate = currTime.Date.ToString();
				}
				if (bountyCurrHp <= 0)
				{
					getNewBounty();
				}
				if (bountyLastDate == "")
				{
					// Set to the previous day, so the first eligible check counts a new day and
					// grants a bounty spawn. The gift date below is set the same way so a gift
					// dated today can be claimed.
					bountyLastDate = currTime.AddDays(-1).Date.ToString();
				}
				if (lastGiftDate == "")
				{
					lastGiftDate = currTime.AddDays(-1).Date.ToString();
				}
				DateTime lastPlayed = Convert.ToDateTime(lastPlayTime);
				// Offline time is server time minus the stored last play time, in whole seconds.
				// Because this runs every 20 seconds while connected, only real breaks reach the
				// 300-second threshold.
				int secondsElapsed = (int)(currTime - lastPlayed).TotalSeconds;
				Debug.Log("offline time = " + secondsElapsed.ToString("n0"));
				if (secondsElapsed >= 300) //check only if 5m+ offline
				{
					UIManager.Instance.doOfflineGold(secondsElapsed);
				}
				// Stamped after the payout, so the next call measures only the time from this
				// point.
				lastPlayTime = currTime.ToString();
				DateTime dailyPlay = Convert.ToDateTime(dailyPlayNextTime);
				if (currTime >= dailyPlay)
				{
					UIManager.Instance.dailyPlayButton.SetActive(true);
				}
				if (statHighestWave >= 80) //challenge map
				{
					DateTime chalMap = Convert.ToDateTime(challengeMapNextDate);
					// Compares calendar dates only, so the map opens at server midnight of the
					// stored date.
					if (currTime.Date >= chalMap.Date)
					{
						UIManager.Instance.challengeMapImage.color = UIManager.colorWhite;
						UIManager.Instance.challengeMapImage1.color = UIManager.colorWhite;
						UIManager.Instance.challengeMapImage2.color = UIManager.colorWhite;
						UIManager.Instance.challengeMapText.color = UIManager.colorYellow;
						UIManager.Instance.challengeMapText.text = "Play!";
					}
					else
					{
						UIManager.Instance.challengeMapImage.color = UIManager.colorWhiteFaded;
						UIManager.Instance.challengeMapImage1.color = UIManager.colorWhiteFaded;
						UIManager.Instance.challengeMapImage2.color = UIManager.colorWhiteFaded;
						UIManager.Instance.challengeMapText.color = UIManager.colorWhite;
						// The countdown shows the TimeSpan hour and minute parts, so 5,400 seconds
						// reads 1h 30m.
						int timeLeft = (int)(chalMap - currTime).TotalSeconds;
						TimeSpan ts = TimeSpan.FromSeconds(timeLeft);
						UIManager.Instance.challengeMapText.text = String.Format("{0:D1}h {1:D1}m", ts.Hours, ts.Minutes);
					}
				}
				else
				{
					UIManager.Instance.challengeMapImage.color = UIManager.colorWhiteFaded;
					UIManager.Instance.challengeMapImage1.color = UIManager.colorWhiteFaded;
					UIManager.Instance.challengeMapImage2.color = UIManager.colorWhiteFaded;
					UIManager.Instance.challengeMapText.color = UIManager.colorWhite;
					UIManager.Instance.challengeMapText.text = "N/A";
				}
				if (statHighestWave >= 25) //epic boss
				{
					DateTime epicBoss = Convert.ToDateTime(epicBossNextTime);
					int secondsLeft = (int)(epicBoss - currTime).TotalSeconds;
					if (secondsLeft <= 0)
					{
						UIManager.Instance.epicBossImage.color = UIManager.colorWhite;
						UIManager.Instance.epicBossImage1.color = UIManager.colorWhite;
						UIManager.Instance.epicBossText.color = UIManager.colorYellow;
						UIManager.Instance.epicBossText.text = "Play!";
					}
					else
					{
						UIManager.Instance.epicBossImage.color = UIManager.colorWhiteFaded;
						UIManager.Instance.epicBossImage1.color = UIManager.colorWhiteFaded;
						UIManager.Instance.epicBossText.color = UIManager.colorWhite;
						TimeSpan ts = TimeSpan.FromSeconds(secondsLeft);
						UIManager.Instance.epicBossText.text = String.Format("{0:D1}h {1:D1}m", ts.Hours, ts.Minutes);
					}
				}
				else
				{
					UIManager.Instance.epicBossImage.color = UIManager.colorWhiteFaded;
					UIManager.Instance.epicBossImage1.color = UIManager.colorWhiteFaded;
					UIManager.Instance.epicBossText.color = UIManager.colorWhite;
					UIManager.Instance.epicBossText.text = "N/A";
				}
				//tournament and bounty logic
				PlayFabClientAPI.GetTitleData(new GetTitleDataRequest(), result2 =>
				{
					// Title data is read key by key, and unknown keys are ignored.
					foreach (var eachData in result2.Data)
					{
						if (eachData.Key == "TournamentDate")
						{
							Instance.tournOnDate = eachData.Value;
						}
						else if (eachData.Key == "TournamentType")
						{
							Instance.tournOnType = Int32.Parse(eachData.Value);
						}
						else if (eachData.Key == "OnVersionNum")
						{
							int currVersion = 2;
							// The build's version is fixed at 2. A larger OnVersionNum on the
							// server opens the force-update panel, and the rest of this callback
							// still runs.
							if (Int32.Parse(eachData.Value) > currVersion)  //require update to play tourney and bounty (in order to keep exploiters out)
							{
								UIManager.Instance.forceUpdatePanel.SetActive(true);
								//menu says version wrong, get the new version to play tournament
							}
						}
					}
					DateTime currDate = currTime;
					DateTime lastJoinDate = Convert.ToDateTime(tournLastDate);
					DateTime tournDate = Convert.ToDateTime(tournOnDate);
					DateTime bountyDate = Convert.ToDateTime(bountyLastDate);
					// Bounties unlock at a record of 500 waves.
					if (statHighestWave >= 500)
					{
						bountyStatus = 3; //live
						// Because checkTimes repeats every 20 seconds, restamping bountyLastDate
						// here limits the increment to once per server day.
						if (currDate.Date > bountyDate.Date)
						{
							bountyLastDate = currTime.Date.ToString();
							bountySpawns++;
						}
						if (bountySpawns > 0)
						{
							UIManager.Instance.bountyImage.color = UIManager.colorWhite;
							UIManager.Instance.bountyImage1.color = UIManager.colorWhite;
							UIManager.Instance.bountyText.color = UIManager.colorYellow;
							UIManager.Instance.bountyText.text = "Play!";
							UIManager.Instance.bountyNotif.SetActive(true);
						}
						else
						{
							// Counts down to the next server midnight, when the next spawn can be
							// granted.
							DateTime nextBounty = currTime.AddDays(1);
							TimeSpan timeLeft = nextBounty.Date - currTime;
							TimeSpan ts = TimeSpan.FromSeconds((int)timeLeft.TotalSeconds);
							UIManager.Instance.bountyImage.color = UIManager.colorWhite;
							UIManager.Instance.bountyImage1.color = UIManager.colorWhite;
							UIManager.Instance.bountyText.color = UIManager.colorWhite;
							UIManager.Instance.bountyText.text = String.Format("{0:D1}h {1:D1}m", ts.Hours, ts.Minutes);
							UIManager.Instance.bountyNotif.SetActive(false);
						}
					}
					else
					{
						bountyStatus = 1; //off
						UIManager.Instance.bountyImage.color = UIManager.colorWhiteFaded;
						UIManager.Instance.bountyImage1.color = UIManager.colorWhiteFaded;
						UIManager.Instance.bountyText.color = UIManager.colorWhite;
						UIManager.Instance.bountyText.text = "N/A";
					}
					// Tournament days are Sunday and Wednesday in server time. On those days the
					// state depends on whether the player's join date matches the tournament date.
					if (currTime.DayOfWeek == DayOfWeek.Sunday || currTime.DayOfWeek == DayOfWeek.Wednesday)
					{
						if (lastJoinDate.Date < tournDate.Date && currDate.Date == tournDate)
						{ //you havent claimed the reward, so show yellow and claim(on every wednesday and sunday)
							UIManager.Instance.tournamentImage.color = UIManager.colorWhite;
							UIManager.Instance.tournamentText.color = UIManager.colorYellow;
							UIManager.Instance.tournamentText.text = "Play!";
							tournActive = false;
							UIManager.Instance.tournamentNotif.SetActive(true);
							tournStatus = 1; //play
							return;
						}
						else if (lastJoinDate.Date == tournDate.Date && currDate.Date == tournDate)
						{ //claimed today, so show on timer (1st day timer)
							// Joined today: the tournament is active, with a countdown to server
							// midnight.
							DateTime nextTournament = currTime.AddDays(1);
							TimeSpan timeLeft = nextTournament.Date - currTime;
							TimeSpan ts = TimeSpan.FromSeconds((int)timeLeft.TotalSeconds);
							UIManager.Instance.tournamentImage.color = UIManager.colorWhite;
							UIManager.Instance.tournamentText.color = UIManager.colorGreen;
							UIManager.Instance.tournamentText.text = String.Format("{0:D1}h {1:D1}m", ts.Hours, ts.Minutes);
							Instance.tournActive = true;
							UIManager.Instance.tournamentNotif.SetActive(false);
							tournStatus = 2; //on
							return;
						}
						else
						{ //you havent claimed the reward, but its too late, so show as N/A
							UIManager.Instance.tournamentImage.color = UIManager.colorWhiteFaded;
							UIManager.Instance.tournamentText.color = UIManager.colorWhite;
							UIManager.Instance.tournamentText.text = "N/A";
							Instance.tournActive = false;
							UIManager.Instance.tournamentNotif.SetActive(false);
							tournStatus = 4; //n/a
							return;
						}
					}
					else
					{
						// On other days, an unclaimed reward for the last tournament the player
						// joined shows Claim.
						if (Instance.tournClaimedReward == false && lastJoinDate.Date == tournDate.Date)
						{ //claim reward, go yellow
							UIManager.Instance.tournamentImage.color = UIManager.colorWhite;
							UIManager.Instance.tournamentText.color = UIManager.colorYellow;
							UIManager.Instance.tournamentText.text = "Claim!";
							Instance.tournActive = false;
							UIManager.Instance.tournamentNotif.SetActive(true);
							tournStatus = 3; //claimed
							return;
						}
						else
						{ //show as N/A, use timer for next tournament, until next sunday or wednesday
							UIManager.Instance.tournamentImage.color = UIManager.colorWhiteFaded;
							UIManager.Instance.tournamentText.color = UIManager.colorWhite;
							// DayOfWeek counts Sunday as 0. From Monday or Tuesday this gives days
							// to Wednesday, and from Thursday to Saturday days to Sunday. Monday
							// at 18:00 gives 2 days, so Wednesday 00:00 is 30 hours away and shows
							// 1d 6h.
							int daysLeft = 0;
							if ((int)currTime.DayOfWeek < (int)DayOfWeek.Wednesday)
							{
								daysLeft = ((int)DayOfWeek.Wednesday - (int)currTime.DayOfWeek);
							}
							else if ((int)currTime.DayOfWeek < 7)
							{
								daysLeft = (7 - (int)currTime.DayOfWeek);
							}
							DateTime nextTournament = currTime.AddDays(daysLeft);
							TimeSpan timeLeft = nextTournament.Date - currTime;
							int secondsLeft = (int)timeLeft.TotalSeconds;
							TimeSpan ts = TimeSpan.FromSeconds(secondsLeft);
							if (secondsLeft >= (60 * 60 * 24))
							{
								UIManager.Instance.tournamentText.text = String.Format("{0:D1}d {1:D1}h", ts.Days, ts.Hours);
							}
							else
							{
								UIManager.Instance.tournamentText.text = String.Format("{0:D1}h {1:D1}m", ts.Hours, ts.Minutes);
							}
							tournActive = false;
							UIManager.Instance.tournamentNotif.SetActive(false);
							tournStatus = 4; //n/a
							return;
						}
					}
				},
				error2 =>
				{
					// Without title data the tournament shows N/A. Bounty state and buttons are
					// left as they were.
					Debug.Log("error getting tournament data");
					Debug.Log(error2);
					UIManager.Instance.tournamentImage.color = UIManager.colorWhiteFaded;
					UIManager.Instance.tournamentText.color = UIManager.colorWhite;
					UIManager.Instance.tournamentText.text = "N/A";
					tournActive = false;
					UIManager.Instance.tournamentNotif.SetActive(false);
					tournStatus = 4; //n/a
				 }
				,null,null);
			},
			error =>
			{
				// A failed time request is treated as a lost connection: the player is logged in
				// again and the server-driven buttons are greyed out.
				Debug.Log("failed to get server time... reconnecting...");
				Debug.Log(error);
				LoginManager.Instance.isConnectedPlayfab = false;
				LoginManager.Instance.loginToPlayFab();
				notConnectedUiAdjustments();
			},null,null);
		}
		else
		{
			Debug.Log("not connected to server... reconnecting...");
			LoginManager.Instance.loginToPlayFab();
			notConnectedUiAdjustments();
		}
	}

	/// <summary>
	/// Greys out every button that depends on server time, and sets tournStatus 5 and bountyStatus
	/// 4. It does not touch the orc horde, which counts local seconds.
	/// </summary>
	public void notConnectedUiAdjustments()
	{
		UIManager.Instance.dailyPlayButton.SetActive(false);
		UIManager.Instance.challengeMapImage.color = UIManager.colorWhiteFaded;
		UIManager.Instance.challengeMapImage1.color = UIManager.colorWhiteFaded;
		UIManager.Instance.challengeMapImage2.color = UIManager.colorWhiteFaded;
		UIManager.Instance.challengeMapText.color = UIManager.colorWhite;
		UIManager.Instance.challengeMapText.text = "N/A";
		UIManager.Instance.epicBossImage.color = UIManager.colorWhiteFaded;
		UIManager.Instance.epicBossImage1.color = UIManager.colorWhiteFaded;
		UIManager.Instance.epicBossText.color = UIManager.colorWhite;
		UIManager.Instance.epicBossText.text = "N/A";
		UIManager.Instance.tournamentImage.color = UIManager.colorWhiteFaded;
		UIManager.Instance.tournamentText.color = UIManager.colorWhite;
		UIManager.Instance.tournamentText.text = "N/A";
		tournStatus = 5; //not connected
		UIManager.Instance.bountyImage.color = UIManager.colorWhiteFaded;
		UIManager.Instance.bountyImage1.color = UIManager.colorWhiteFaded;
		UIManager.Instance.bountyText.color = UIManager.colorWhite;
		UIManager.Instance.bountyText.text = "N/A";
		bountyStatus = 4;
	}

	/// <summary>
	/// The integer Random.Range excludes its upper bound, so the enemy is 0 to 3. HP is then sized
	/// from the record wave and the bounty starts at full health.
	/// </summary>
	public void getNewBounty()
	{
		bountyEnemy = UnityEngine.Random.Range(0, 4);
		bountyMaxHp = calcBountyMaxHp();
		bountyCurrHp = bountyMaxHp;
		bountyBoss1Healed = false;
	}

	/// <summary>
	/// With baseHpAtHighestWave at 1,000,000, the bounty gets between 75 and 125 million HP, since
	/// 126 is excluded.
	/// </summary>
	public double calcBountyMaxHp()
	{
		//75x - 125x highest wave hp
		int hpMultiplier = UnityEngine.Random.Range(75, 126);
		return baseHpAtHighestWave * hpMultiplier;
	}

	public string getBountyName()
	{
		if (bountyEnemy == 0)
		{
			return "Khargol";
		}
		else if (bountyEnemy == 1)
		{
			return "Scourgemaw";
		}
		else if (bountyEnemy == 2)
		{
			return "Zulrajas";
		}
		else
		{
			return "Duklauk";
		}
	}

	/// <summary>
	/// The returned skill numbers are 1, 2, 4 and 5, and any bountyEnemy above 2 gives 5.
	/// </summary>
	public int getBountySkill()
	{
		if (bountyEnemy == 0)
		{
			return 1;
		}
		else if (bountyEnemy == 1)
		{
			return 2;
		}
		else if (bountyEnemy == 2)
		{
			return 4;
		}
		else
		{
			return 5;
		}
	}

	public string getBountySkillText()
	{
		if (bountyEnemy == 0)
		{
			return "Skill: Heal Self";
		}
		else if (bountyEnemy == 1)
		{
			return "Skill: Evade";
		}
		else if (bountyEnemy == 2)
		{
			return "Skill: Spell Immune";
		}
		else
		{
			return "Skill: Teleport";
		}
	}

	/// <summary>
	/// Returns the remaining active seconds of skill 1 to 8. Any other number returns 0.
	/// </summary>
	public float getCurrSkillActiveTime(int skillNum)
	{
		float skillTime = 0;
		if (skillNum == 1)
		{
			skillTime = skillActive1;
		}
		else if (skillNum == 2)
		{
			skillTime = skillActive2;
		}
		else if (skillNum == 3)
		{
			skillTime = skillActive3;
		}
		else if (skillNum == 4)
		{
			skillTime = skillActive4;
		}
		else if (skillNum == 5)
		{
			skillTime = skillActive5;
		}
		else if (skillNum == 6)
		{
			skillTime = skillActive6;
		}
		else if (skillNum == 7)
		{
			skillTime = skillActive7;
		}
		else if (skillNum == 8)
		{
			skillTime = skillActive8;
		}
		return skillTime;
	}

	/// <summary>
	/// Full active duration per skill, used as the denominator of the yellow fill in Update. Skill
	/// 5 grows with research: resLvlSkill5 = 5 gives 3 + 4 × 0.25 = 4 seconds, and level 0 or 1
	/// gives 3.
	/// </summary>
	public float getMaxSkillActiveTime(int skillNum)
	{
		float maxSkillTime = 0;
		if (skillNum == 1)
		{
			maxSkillTime = 2;
		}
		else if (skillNum == 2)
		{
			maxSkillTime = 15;
		}
		else if (skillNum == 3)
		{
			maxSkillTime = 2;
		}
		else if (skillNum == 4)
		{
			maxSkillTime = 15;
		}
		else if (skillNum == 5)
		{
			float extraTime = (Instance.resLvlSkill5 - 1) * 0.25f;
			if (extraTime < 0)
			{
				extraTime = 0;
			}
			maxSkillTime = 3 + extraTime;
		}
		else if (skillNum == 6)
		{
			maxSkillTime = 2;
		}
		else if (skillNum == 7)
		{
			maxSkillTime = 15;
		}
		else if (skillNum == 8)
		{
			maxSkillTime = 15;
		}
		return maxSkillTime;
	}

	/// <summary>
	/// As with active time, skill numbers outside 1 to 8 return 0.
	/// </summary>
	public float getCurrSkillCooldownTime(int skillNum)
	{
		float cooldownTime = 0;
		if (skillNum == 1)
		{
			cooldownTime = skillCooldown1;
		}
		else if (skillNum == 2)
		{
			cooldownTime = skillCooldown2;
		}
		else if (skillNum == 3)
		{
			cooldownTime = skillCooldown3;
		}
		else if (skillNum == 4)
		{
			cooldownTime = skillCooldown4;
		}
		else if (skillNum == 5)
		{
			cooldownTime = skillCooldown5;
		}
		else if (skillNum == 6)
		{
			cooldownTime = skillCooldown6;
		}
		else if (skillNum == 7)
		{
			cooldownTime = skillCooldown7;
		}
		else if (skillNum == 8)
		{
			cooldownTime = skillCooldown8;
		}
		return cooldownTime;
	}

	/// <summary>
	/// Base cooldown per skill, reduced by 2% per auraLvl9 level. Skill 1 at aura level 5 gives 180
	/// × 0.9 = 162 seconds. The result is the denominator of the grey fill.
	/// </summary>
	public float getMaxSkillCooldownTime(int skillNum)
	{
		float maxCooldown = 0;
		if (skillNum == 1)
		{
			maxCooldown = 180;
		}
		else if (skillNum == 2)
		{
			maxCooldown = 240;
		}
		else if (skillNum == 3)
		{
			maxCooldown = 240;
		}
		else if (skillNum == 4)
		{
			maxCooldown = 240;
		}
		else if (skillNum == 5)
		{
			maxCooldown = 300;
		}
		else if (skillNum == 6)
		{
			maxCooldown = 180;
		}
		else if (skillNum == 7)
		{
			maxCooldown = 300;
		}
		else if (skillNum == 8)
		{
			maxCooldown = 360;
		}
		maxCooldown *= 1 - (Instance.auraLvl9 * 0.02f);
		return maxCooldown;
	}

	/// <summary>
	/// Claims a gift published in PlayFab title data. It pays only if GiftId equals this player's
	/// PlayFab ID, GiftDate falls on the current server day, and no gift was claimed earlier that
	/// day. The button stays disabled during the request so repeat taps cannot start a second
	/// claim, and both callbacks re-enable it.
	/// </summary>
	public void clickedGiftReward()
	{
		if (LoginManager.Instance.isConnectedPlayfab == false)
		{
			return;
		}
		UIManager.Instance.giftButton.enabled = false;
		DateTime _lastGiftDate = Convert.ToDateTime(lastGiftDate);
		string giftId = "";
		// If the GiftDate key is absent, this stays DateTime.MinValue and the date test fails.
		DateTime giftDate = new DateTime();
		int giftGold = 0;
		int giftBps = 0;
		int giftGems = 0;
		int giftOrbs = 0;
		int giftKeys = 0;
		int giftSpeed = 0;
		PlayFabClientAPI.GetTitleData(new GetTitleDataRequest(), result =>
		{
			foreach (var eachData in result.Data)
			{
				if (eachData.Key == "GiftId")
				{
					giftId = eachData.Value;
				}
				else if (eachData.Key == "GiftDate")
				{
					giftDate = Convert.ToDateTime(eachData.Value);
				}
				else if (eachData.Key == "GiftGold")
				{
					giftGold = Int32.Parse(eachData.Value);
				}
				else if (eachData.Key == "GiftBps")
				{
					giftBps = Int32.Parse(eachData.Value);
				}
				else if (eachData.Key == "GiftGems")
				{
					giftGems = Int32.Parse(eachData.Value);
				}
				else if (eachData.Key == "GiftOrbs")
				{
					giftOrbs = Int32.Parse(eachData.Value);
				}
				else if (eachData.Key == "GiftKeys")
				{
					giftKeys = Int32.Parse(eachData.Value);
				}
				else if (eachData.Key == "GiftSpeed")
				{
					giftSpeed = Int32.Parse(eachData.Value);
				}
			}
			// currTime comes from the last checkTimes, so the day test uses server time rather
			// than the device clock.
			if (giftId == LoginManager.Instance.playFabID && currTime.Date == giftDate.Date && currTime.Date > _lastGiftDate.Date)
			{
				lastGiftDate = currTime.Date.ToString();
				resGold += giftGold;
				resBps += giftBps;
				resGems += giftGems;
				resOrbs += giftOrbs;
				resSps += giftKeys;
				// A GiftSpeed value of 1 grants permanent double speed.
				if (giftSpeed == 1)
				{
					iap2xGameSpeed = true;
					settings2xSpeed = 2;
				}
				UIManager.Instance.updateResourcePanel();
				UIManager.Instance.iapBlackBg.SetActive(true);
				UIManager.Instance.iapSuccessful.SetActive(true);
			}
			UIManager.Instance.giftButton.enabled = true;
		}, 
		error =>
		{
			UIManager.Instance.giftButton.enabled = true;
		});
	}

	/// <summary>
	/// Runs every frame once the game is loaded. It caps gold and runs the connected-only timers,
	/// then updates play stats and countdowns once per real second. Last, unless the game is paused
	/// or the defeat panel is open, it drains the skill timers and redraws the skill slots.
	/// </summary>
	void Update()
	{
		if (!SceneLoadManager.Instance.gameIsLoaded) { return; }
		// Holding gold at 2,000,000,000 keeps headroom below int.MaxValue (2,147,483,647) for
		// later additions.
		if (resGold > 2000000000)
		{
			resGold = 2000000000;
		}
		// Skill timers use speed-scaled time, so at settings2xSpeed 2 a 180-second cooldown clears
		// in 90 real seconds.
		float tickTime = (Time.deltaTime * settings2xSpeed);
		if (LoginManager.Instance.isConnectedPlayfab == true)
		{
			timeCheckTimer += Time.deltaTime;
			if (timeCheckTimer >= 20)
			{
				timeCheckTimer = 0;
				checkTimes();
			}
			updateLeaderboardsTimer += Time.deltaTime;
			if (updateLeaderboardsTimer >= 60)
			{
				updateLeaderboardsTimer = 0;
				updateLeaderboards();
			}
			// Tournament score uploads run every 30 seconds, and only while a joined tournament is
			// active.
			if (tournActive == true)
			{
				updateTournLeaderboardsTimer += Time.deltaTime;
				if (updateTournLeaderboardsTimer >= 30)
				{
					updateTournLeaderboardsTimer = 0;
					updateTournLeaderboards();
				}
			}
		}
		timePlayedTimer += Time.deltaTime;
		if (timePlayedTimer >= 1)  //increase time played every second
		{
			timePlayedTimer = 0;
			statTimePlayed++;
			statCurrRunTime++;
			// Once the time-played achievement is past level 6 its threshold is 0, so this test
			// passes every second.
			if (statTimePlayed >= getAchNeededValues(0))  //time played achievement completed
			{
				checkMissionCompletion();
			}
			// A temporary boost ends at zero and falls back to 1.15 speed, unless permanent double
			// speed was bought.
			if (iap2xSpeedTemp > 0)
			{
				iap2xSpeedTemp--;
				if (iap2xSpeedTemp <= 0)
				{
					if (iap2xGameSpeed == false){
						settings2xSpeed = 1.15f;
					}
					UIManager.Instance.videoAdSpeedIcon.SetActive(false);
				}
			}
			// Hides the pack offers once their play-time windows close, using the same limits as
			// completedWave uses to show them.
			if (statTimePlayed >= (60 * 60 * 3) && UIManager.Instance.packStarterButton.activeSelf == true)
			{
				UIManager.Instance.packStarterButton.SetActive(false);
			}
			if (statTimePlayed >= (60 * 60 * 8) && UIManager.Instance.packProButton.activeSelf == true)
			{
				UIManager.Instance.packProButton.SetActive(false);
			}
			if (statTimePlayed >= (60 * 60 * 24) && UIManager.Instance.packEpicButton.activeSelf == true)
			{
				UIManager.Instance.packEpicButton.SetActive(false);
			}
			//mission tracking
			if (Instance.m4Num == 1)
			{
				// Only the first of slots 4, 5 and 6 whose type is 1 gains a second.
				Instance.m4CurrVal += 1;
				Instance.checkMissionCompletion();
			}
			else if (Instance.m5Num == 1)
			{
				Instance.m5CurrVal += 1;
				Instance.checkMissionCompletion();
			}
			else if (Instance.m6Num == 1)
			{
				Instance.m6CurrVal += 1;
				Instance.checkMissionCompletion();
			}
			// The orc horde clock runs only in unpaused play after the tutorial. While a horde is
			// active its timer takes priority, and the cooldown does not count down.
			if (UIManager.Instance.gameIsPaused == false && DataManager.Instance.onTutNum >= 99)
			{
				if (orcHordeActiveTime > 0)
				{
					orcHordeActiveTime -= 1;
					UIManager.Instance.orcHordeImage.color = UIManager.colorWhite;
					UIManager.Instance.orcHordeText.color = UIManager.colorGreen;
					UIManager.Instance.orcHordeText.text = orcHordeActiveTime.ToString("n0") + "s";
				}
				else if (orcHordeNextTime <= 0)
				{
					UIManager.Instance.orcHordeImage.color = UIManager.colorWhite;
					UIManager.Instance.orcHordeText.color = UIManager.colorYellow;
					UIManager.Instance.orcHordeText.text = "Play!";
				}
				else
				{
					orcHordeNextTime -= 1;
					UIManager.Instance.orcHordeImage.color = UIManager.colorWhiteFaded;
					UIManager.Instance.orcHordeText.color = UIManager.colorWhite;
					TimeSpan tSpan = TimeSpan.FromSeconds(orcHordeNextTime);
					// Shows the TimeSpan minute and second parts, so 125 seconds reads 2m 5s.
					UIManager.Instance.orcHordeText.text = String.Format("{0:D1}m {1:D1}s", tSpan.Minutes, tSpan.Seconds);
				}
			}
		}
		// Skills freeze while the game is paused or the defeat panel is open, but play time above
		// keeps counting.
		if (UIManager.Instance.gameIsPaused == true || UIManager.Instance.defeatPanel.activeSelf == true)
		{
			return;
		}
		//cooldowns of skills
		if (skillActive1 > 0)
		{
			// While a skill is active its cooldown waits, and the cooldown starts draining only
			// after the active time reaches zero. Timers can dip slightly below zero, which reads
			// as finished.
			skillActive1 -= tickTime;
		}
		else
		{
			if (skillCooldown1 > 0)
			{
				skillCooldown1 -= tickTime;
			}
		}
		if (skillActive2 > 0)
		{
			skillActive2 -= tickTime;
		}
		else
		{
			if (skillCooldown2 > 0)
			{
				skillCooldown2 -= tickTime;
			}
		}
		if (skillActive3 > 0)
		{
			skillActive3 -= tickTime;
		}
		else
		{
			if (skillCooldown3 > 0)
			{
				skillCooldown3 -= tickTime;
			}
		}
		if (skillActive4 > 0)
		{
			skillActive4 -= tickTime;
		}
		else
		{
			if (skillCooldown4 > 0)
			{
				skillCooldown4 -= tickTime;
			}
		}
		if (skillActive5 > 0)
		{
			skillActive5 -= tickTime;
		}
		else
		{
			if (skillCooldown5 > 0)
			{
				skillCooldown5 -= tickTime;
			}
		}
		if (skillActive6 > 0)
		{
			skillActive6 -= tickTime;
		}
		else
		{
			if (skillCooldown6 > 0)
			{
				skillCooldown6 -= tickTime;
			}
		}
		if (skillActive7 > 0)
		{
			skillActive7 -= tickTime;
		}
		else
		{
			if (skillCooldown7 > 0)
			{
				skillCooldown7 -= tickTime;
			}
		}
		if (skillActive8 > 0)
		{
			skillActive8 -= tickTime;
		}
		else
		{
			if (skillCooldown8 > 0)
			{
				skillCooldown8 -= tickTime;
			}
		}
		if (useSkillCooldown1 > 0)
		{
			// While a slot's useSkillCooldown is positive, the skillCooldown with the same number
			// is drained a second time this frame.
			skillCooldown1 -= tickTime;
		}
		if (useSkillCooldown2 > 0)
		{
			skillCooldown2 -= tickTime;
		}
		if (useSkillCooldown3 > 0)
		{
			skillCooldown3 -= tickTime;
		}
		if (useSkillCooldown4 > 0)
		{
			skillCooldown4 -= tickTime;
		}
		//skill buttons display and functions
		if (useSkillNum1 > 0)
		{
			// Each slot shows the state of its assigned skill. Active time with a yellow fill
			// takes priority, then cooldown with a grey fill; otherwise the button is enabled.
			// Fill is remaining time over maximum, so 90 seconds left of 180 fills half.
			float onSkillActive1 = getCurrSkillActiveTime(useSkillNum1);
			float onSkillCooldown1 = getCurrSkillCooldownTime(useSkillNum1);
			float maxActiveTime1 = getMaxSkillActiveTime(useSkillNum1);
			float maxCooldownTime1 = getMaxSkillCooldownTime(useSkillNum1);
			if (onSkillActive1 > 0)
			{
				UIManager.Instance.skillButton1.enabled = false;
				UIManager.Instance.skillFillYellow1.gameObject.SetActive(true);
				UIManager.Instance.skillFillGrey1.gameObject.SetActive(false);
				UIManager.Instance.skillTimeText1.gameObject.SetActive(true);
				UIManager.Instance.skillFillYellow1.fillAmount = (onSkillActive1 / maxActiveTime1);
				UIManager.Instance.skillTimeText1.text = onSkillActive1.ToString("f0");
			}
			else if (onSkillCooldown1 > 0)
			{
				UIManager.Instance.skillButton1.enabled = false;
				UIManager.Instance.skillFillYellow1.gameObject.SetActive(false);
				UIManager.Instance.skillFillGrey1.gameObject.SetActive(true);
				UIManager.Instance.skillTimeText1.gameObject.SetActive(true);
				UIManager.Instance.skillFillGrey1.fillAmount = (onSkillCooldown1 / maxCooldownTime1);
				UIManager.Instance.skillTimeText1.text = onSkillCooldown1.ToString("f0");
			}
			else
			{
				UIManager.Instance.skillButton1.enabled = true;
				UIManager.Instance.skillFillYellow1.gameObject.SetActive(false);
				UIManager.Instance.skillFillGrey1.gameObject.SetActive(false);
				UIManager.Instance.skillTimeText1.gameObject.SetActive(false);
			}
		}
		if (useSkillNum2 > 0)
		{
			// Slots 2 to 4 repeat slot 1's logic with their own buttons, fills and texts.
			float onSkillActive2 = getCurrSkillActiveTime(useSkillNum2);
			float onSkillCooldown2 = getCurrSkillCooldownTime(useSkillNum2);
			float maxActiveTime2 = getMaxSkillActiveTime(useSkillNum2);
			float maxCooldownTime2 = getMaxSkillCooldownTime(useSkillNum2);
			if (onSkillActive2 > 0)
			{
				UIManager.Instance.skillButton2.enabled = false;
				UIManager.Instance.skillFillYellow2.gameObject.SetActive(true);
				UIManager.Instance.skillFillGrey2.gameObject.SetActive(false);
				UIManager.Instance.skillTimeText2.gameObject.SetActive(true);
				UIManager.Instance.skillFillYellow2.fillAmount = (onSkillActive2 / maxActiveTime2);
				UIManager.Instance.skillTimeText2.text = onSkillActive2.ToString("f0");
			}
			else if (onSkillCooldown2 > 0)
			{
				UIManager.Instance.skillButton2.enabled = false;
				UIManager.Instance.skillFillYellow2.gameObject.SetActive(false);
				UIManager.Instance.skillFillGrey2.gameObject.SetActive(true);
				UIManager.Instance.skillTimeText2.gameObject.SetActive(true);
				UIManager.Instance.skillFillGrey2.fillAmount = (onSkillCooldown2 / maxCooldownTime2);
				UIManager.Instance.skillTimeText2.text = onSkillCooldown2.ToString("f0");
			}
			else
			{
				UIManager.Instance.skillButton2.enabled = true;
				UIManager.Instance.skillFillYellow2.gameObject.SetActive(false);
				UIManager.Instance.skillFillGrey2.gameObject.SetActive(false);
				UIManager.Instance.skillTimeText2.gameObject.SetActive(false);
			}
		}
		if (useSkillNum3 > 0)
		{
			float onSkillActive3 = getCurrSkillActiveTime(useSkillNum3);
			float onSkillCooldown3 = getCurrSkillCooldownTime(useSkillNum3);
			float maxActiveTime3 = getMaxSkillActiveTime(useSkillNum3);
			float maxCooldownTime3 = getMaxSkillCooldownTime(useSkillNum3);
			if (onSkillActive3 > 0)
			{
				UIManager.Instance.skillButton3.enabled = false;
				UIManager.Instance.skillFillYellow3.gameObject.SetActive(true);
				UIManager.Instance.skillFillGrey3.gameObject.SetActive(false);
				UIManager.Instance.skillTimeText3.gameObject.SetActive(true);
				UIManager.Instance.skillFillYellow3.fillAmount = (onSkillActive3 / maxActiveTime3);
				UIManager.Instance.skillTimeText3.text = onSkillActive3.ToString("f0");
			}
			else if (onSkillCooldown3 > 0)
			{
				UIManager.Instance.skillButton3.enabled = false;
				UIManager.Instance.skillFillYellow3.gameObject.SetActive(false);
				UIManager.Instance.skillFillGrey3.gameObject.SetActive(true);
				UIManager.Instance.skillTimeText3.gameObject.SetActive(true);
				UIManager.Instance.skillFillGrey3.fillAmount = (onSkillCooldown3 / maxCooldownTime3);
				UIManager.Instance.skillTimeText3.text = onSkillCooldown3.ToString("f0");
			}
			else
			{
				UIManager.Instance.skillButton3.enabled = true;
				UIManager.Instance.skillFillYellow3.gameObject.SetActive(false);
				UIManager.Instance.skillFillGrey3.gameObject.SetActive(false);
				UIManager.Instance.skillTimeText3.gameObject.SetActive(false);
			}
		}
		if (useSkillNum4 > 0)
		{
			float onSkillActive4 = getCurrSkillActiveTime(useSkillNum4);
			float onSkillCooldown4 = getCurrSkillCooldownTime(useSkillNum4);
			float maxActiveTime4 = getMaxSkillActiveTime(useSkillNum4);
			float maxCooldownTime4 = getMaxSkillCooldownTime(useSkillNum4);
			if (onSkillActive4 > 0)
			{
				UIManager.Instance.skillButton4.enabled = false;
				UIManager.Instance.skillFillYellow4.gameObject.SetActive(true);
				UIManager.Instance.skillFillGrey4.gameObject.SetActive(false);
				UIManager.Instance.skillTimeText4.gameObject.SetActive(true);
				UIManager.Instance.skillFillYellow4.fillAmount = (onSkillActive4 / maxActiveTime4);
				UIManager.Instance.skillTimeText4.text = onSkillActive4.ToString("f0");
			}
			else if (onSkillCooldown4 > 0)
			{
				UIManager.Instance.skillButton4.enabled = false;
				UIManager.Instance.skillFillYellow4.gameObject.SetActive(false);
				UIManager.Instance.skillFillGrey4.gameObject.SetActive(true);
				UIManager.Instance.skillTimeText4.gameObject.SetActive(true);
				UIManager.Instance.skillFillGrey4.fillAmount = (onSkillCooldown4 / maxCooldownTime4);
				UIManager.Instance.skillTimeText4.text = onSkillCooldown4.ToString("f0");
			}
			else
			{
				UIManager.Instance.skillButton4.enabled = true;
				UIManager.Instance.skillFillYellow4.gameObject.SetActive(false);
				UIManager.Instance.skillFillGrey4.gameObject.SetActive(false);
				UIManager.Instance.skillTimeText4.gameObject.SetActive(false);
			}
		}
	}
}
