/*
 * Sells in-game items through the Kongregate browser API and grants the rewards when the page
 * reports back. Each buy method checks that the player is logged in, shows the "purchasing"
 * overlay and stores the item id in savePurchaseId. It then runs JavaScript that opens the
 * purchase and answers by SendMessage to either OnKongregatePurchaseResultSuccess or
 * OnKongregatePurchaseResultFailed. The success handler uses the stored id to pick which flags,
 * currencies and hero tiers to change on GameManager and TowerManager. It then refreshes the
 * panels, saves, consumes the user's Kongregate items and clears the id. The failure handler only
 * switches the overlay and clears the id.
 */
using UnityEngine;

/// <summary>
/// Scene component that bridges the game and the hosting web page. Its outbound calls go through
/// Application.ExternalEval and ExternalCall, and its inbound results arrive as SendMessage calls
/// on this GameObject.
/// </summary>
public class IapManagerKong : MonoBehaviour
{
    /// <summary>
    /// Set in Awake to the last instance that woke, so other scripts can reach the manager without
    /// a scene lookup.
    /// </summary>
    public static IapManagerKong Instance;

    /// <summary>
    /// Item ids as the store knows them. Buy methods copy these into savePurchaseId, and the
    /// success handler matches against them, but the JavaScript in each buy method writes the same
    /// id again as a literal, so changing an id needs both edits.
    /// </summary>
    public static string iap2xGameSpeed = "ihtd.2xgamespeed";
    public static string iap2xGoldDrop = "ihtd.2xgolddrop";
    public static string iap2xHeroDamage = "ihtd.2xherodamage";
    public static string iap2xRarerHeroes = "ihtd.2xrarerheroes";
    /// <summary>
    /// Resource packs, numbered 1 to 6; the success handler reads the matching reward amounts from
    /// the panels, offset by one (res2 uses the panel's "1" fields, res6 its "5" fields).
    /// </summary>
    public static string iapRes1 = "ihtd.res1";
    public static string iapRes2 = "ihtd.res2";
    public static string iapRes3 = "ihtd.res3";
    public static string iapRes4 = "ihtd.res4";
    public static string iapRes5 = "ihtd.res5";
    public static string iapRes6 = "ihtd.res6";
    /// <summary>
    /// Single-purpose unlocks; the success handler changes a UI element for tournboost and for
    /// offlineperk as well as setting the flag.
    /// </summary>
    public static string iapTournBoost = "ihtd.tournboost";
    /// <summary>
    /// The three packs grant fixed currency amounts and advance two specific heroes each; the
    /// bundles set several of the 2x flags at once.
    /// </summary>
    public static string iapStarterPack = "ihtd.starterpack";
    public static string iapProPack = "ihtd.propack";
    public static string iapEpicPack = "ihtd.epicpack";
    public static string iapOfflinePerk = "ihtd.offlineperk";
    public static string iapSlayerBundle = "ihtd.slayerbundle";
    public static string iapProgressBundle = "ihtd.progressbundle";
    /// <summary>
    /// Bounty key tiers grant 10, 50 or 150 to resSps in the success handler.
    /// </summary>
    public static string iapBountyKeys1 = "ihtd.bountykeys1";
    public static string iapBountyKeys2 = "ihtd.bountykeys2";
    public static string iapBountyKeys3 = "ihtd.bountykeys3";


    /// <summary>
    /// Inspector references used by the success handler: the two shop panels hold the resource-pack
    /// amounts and are refreshed after every success, and the tournament and skill tree panels are
    /// refreshed only after their own purchases.
    /// </summary>
    public IapPanel iapPanel;
    public AdIapPanel adIapPanel;
    public TournamentPanel tournPanel;
    public SkillTreePanel skillTreePanel;

    /// <summary>
    /// The one piece of state shared between a buy method and the asynchronous result callback: set
    /// just before the JavaScript is sent, read in the success handler, and reset to empty on both
    /// success and failure. It holds one id, so a second buy call before the first result arrives
    /// replaces the stored id.
    /// </summary>
    private string savePurchaseId = "";

    /// <summary>
    /// Registers the singleton as early as possible so scripts that run in Start can already use
    /// Instance.
    /// </summary>
    void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// Renames the GameObject because the page's JavaScript sends results with
    /// SendMessage('IapManagerKong', ...), which finds the receiver by object name; under any other
    /// name the callbacks would reach nothing.
    /// </summary>
    void Start()
    {
        // Must match the first argument of every SendMessage in the embedded JavaScript strings
        // below.
        gameObject.name = "IapManagerKong";
    }



    /// <summary>
    /// Called from the page through SendMessage when purchaseItems reports success; the string
    /// argument is empty and ignored, so the item is known only through savePurchaseId. The handler
    /// switches the overlay, applies the reward branch for the stored id, refreshes the UI, saves,
    /// consumes the user's store items and finally clears the id.
    /// </summary>
    public void OnKongregatePurchaseResultSuccess(string notUsed)
    {
        // The overlay keeps the black background up and swaps the "purchasing" view set by
        // initiatePurchase for the "successful" view.
        SoundManager.Instance.playReward();
        Debug.Log("purchase success");
        UIManager.Instance.iapBlackBg.SetActive (true);
        UIManager.Instance.iapPurchasing.SetActive (false);
        UIManager.Instance.iapFailed.SetActive (false);
        UIManager.Instance.iapSuccessful.SetActive (true);

        // Plain string equality picks one branch. An empty savePurchaseId matches none, so then
        // only the shared refresh, save and item consumption after the chain run.
        if (savePurchaseId == IapManagerKong.iap2xGameSpeed) {
            // Each branch adds the same amount to statMoneySpent and leadMoneyDaily; here that is
            // 10 for the game speed unlock, which also turns the speed setting to 2.
            GameManager.Instance.iap2xGameSpeed = true;
            GameManager.Instance.settings2xSpeed = 2;
            GameManager.Instance.statMoneySpent += 10;
            GameManager.Instance.leadMoneyDaily += 10;
        } else if (savePurchaseId == IapManagerKong.iap2xGoldDrop) {
            // The 2x unlocks also add gems: 100 each for gold drop and hero damage, 200 for rarer
            // heroes.
            GameManager.Instance.iap2xGoldDrop = true;
            GameManager.Instance.statMoneySpent += 10;
            GameManager.Instance.leadMoneyDaily += 10;
            GameManager.Instance.resGems += 100;
        } else if (savePurchaseId == IapManagerKong.iap2xHeroDamage) {
            GameManager.Instance.iap2xHeroDamage = true;
            GameManager.Instance.statMoneySpent += 10;
            GameManager.Instance.leadMoneyDaily += 10;
            GameManager.Instance.resGems += 100;
        } else if (savePurchaseId == IapManagerKong.iap2xRarerHeroes) {
            GameManager.Instance.iap2xRarerHeroes = true;
            GameManager.Instance.statMoneySpent += 15;
            GameManager.Instance.leadMoneyDaily += 15;
            GameManager.Instance.resGems += 200;
        } else if (savePurchaseId == IapManagerKong.iapRes2) {
            // Amounts are read from the shop panel when the callback arrives rather than fixed
            // here, so the grant follows whatever values that panel holds at that moment.
            GameManager.Instance.resGold += iapPanel.resGold1;
            GameManager.Instance.resBps += iapPanel.resGems1;
            GameManager.Instance.resGems += iapPanel.resGems1;
            GameManager.Instance.resOrbs += iapPanel.resOrbs1;
            GameManager.Instance.statMoneySpent += 5;
            GameManager.Instance.leadMoneyDaily += 5;

        } else if (savePurchaseId == IapManagerKong.iapRes3) {
            // This is the only pack that can come from either shop panel, so the amounts are taken
            // from iapPanel when it is active in the hierarchy and from adIapPanel otherwise.
            if (iapPanel.gameObject.activeInHierarchy) {
                GameManager.Instance.resGold += iapPanel.resGold2;
                GameManager.Instance.resBps += iapPanel.resGems2;
                GameManager.Instance.resGems += iapPanel.resGems2;
                GameManager.Instance.resOrbs += iapPanel.resOrbs2;
            } else {
                GameManager.Instance.resGold += adIapPanel.resGold2;
                GameManager.Instance.resBps += adIapPanel.resGems2;
                GameManager.Instance.resGems += adIapPanel.resGems2;
                GameManager.Instance.resOrbs += adIapPanel.resOrbs2;
            }
            GameManager.Instance.statMoneySpent += 10;
            GameManager.Instance.leadMoneyDaily += 10;

        } else if (savePurchaseId == IapManagerKong.iapRes4) {
            // Packs 4 to 6 follow the res2 pattern with the panel's "3", "4" and "5" amount fields
            // and add 20, 50 and 100 to the money counters.
            GameManager.Instance.resGold += iapPanel.resGold3;
            GameManager.Instance.resBps += iapPanel.resGems3;
            GameManager.Instance.resGems += iapPanel.resGems3;
            GameManager.Instance.resOrbs += iapPanel.resOrbs3;
            GameManager.Instance.statMoneySpent += 20;
            GameManager.Instance.leadMoneyDaily += 20;

        } else if (savePurchaseId == IapManagerKong.iapRes5) {
            GameManager.Instance.resGold += iapPanel.resGold4;
            GameManager.Instance.resBps += iapPanel.resGems4;
            GameManager.Instance.resGems += iapPanel.resGems4;
            GameManager.Instance.resOrbs += iapPanel.resOrbs4;
            GameManager.Instance.statMoneySpent += 50;
            GameManager.Instance.leadMoneyDaily += 50;

        } else if (savePurchaseId == IapManagerKong.iapRes6) {
            GameManager.Instance.resGold += iapPanel.resGold5;
            GameManager.Instance.resBps += iapPanel.resGems5;
            GameManager.Instance.resGems += iapPanel.resGems5;
            GameManager.Instance.resOrbs += iapPanel.resOrbs5;
            GameManager.Instance.statMoneySpent += 100;
            GameManager.Instance.leadMoneyDaily += 100;

        } else if (savePurchaseId == IapManagerKong.iapTournBoost) {
            // Sets the boost flag, then hides the boost offer and has the tournament panel rebuild
            // its buttons so they reflect the new flag.
            GameManager.Instance.iapTournBoost = true;
            GameManager.Instance.statMoneySpent += 5;
            GameManager.Instance.leadMoneyDaily += 5;
            UIManager.Instance.tournBoostPanel.SetActive(false);
            tournPanel.updateButtons();

        } else if (savePurchaseId == IapManagerKong.iapStarterPack) {
            // Fixed grants for the starter pack: 5000 gold and 150 each of resBps and resGems,
            // plus 8 on the money counters.
            GameManager.Instance.iapStarterPack = true;
            GameManager.Instance.resGold += 5000;
            GameManager.Instance.resBps += 150;
            GameManager.Instance.resGems += 150;
            GameManager.Instance.statMoneySpent += 8;
            GameManager.Instance.leadMoneyDaily += 8;

            // Hides the pack window and this pack's button; the pro and epic branches hide their
            // own buttons the same way.
            UIManager.Instance.packPanelMain.SetActive(false);
            UIManager.Instance.packStarterButton.SetActive(false);

            //Tower
            Tower ranger = TowerManager.Instance.ranger;
            // Two flags record what happened to this hero so the collection check below runs once
            // per hero and only when a tier was gained or the hero was newly unlocked.
            bool increaseCollRanger = false;
            bool sendUnlockMessageRanger = false;
            // An unlocked hero gets 5 toward its next tier. A locked hero is instead unlocked at
            // tier 1 without receiving the 5, and the unlocked-heroes stat goes up by one.
            if (ranger.isUnlocked)
            {
                ranger.currTierAmt += 5;
                // Worked case: tierLevel 2, currTierAmt 7, nextTierAmt 10. Adding 5 gives 12,
                // which is at least 10, so tierLevel becomes 3, lastTierAmt 10 and nextTierAmt 10
                // + 5 × 3 = 25. currTierAmt keeps its running total of 12, and at most one tier is
                // gained per grant.
                if (ranger.currTierAmt >= ranger.nextTierAmt)
                {
                    increaseCollRanger = true;
                    ranger.tierLevel += 1;
                    ranger.lastTierAmt = ranger.nextTierAmt;
                    ranger.nextTierAmt += 5 * ranger.tierLevel;
                }
            }
            else
            {
                // Unlock path: the hero goes straight to tier 1. currTierAmt, lastTierAmt and
                // nextTierAmt are left as they were.
                sendUnlockMessageRanger = true;
                ranger.isUnlocked = true;
                ranger.tierLevel = 1;
                GameManager.Instance.statHeroesUnlocked++;
            }



            //Tower
            Tower assassin = TowerManager.Instance.assassin;
            // Same grant-or-unlock step as the ranger, applied to the assassin with its own flags.
            bool increaseCollAssassin = false;
            bool sendUnlockMessageAssassin = false;
            if (assassin.isUnlocked)
            {
                assassin.currTierAmt += 5;
                if (assassin.currTierAmt >= assassin.nextTierAmt)
                {
                    increaseCollAssassin = true;
                    assassin.tierLevel += 1;
                    assassin.lastTierAmt = assassin.nextTierAmt;
                    assassin.nextTierAmt += 5 * assassin.tierLevel;
                }
            }
            else
            {
                sendUnlockMessageAssassin = true;
                assassin.isUnlocked = true;
                assassin.tierLevel = 1;
                GameManager.Instance.statHeroesUnlocked++;
            }


            //Check collections
            if (sendUnlockMessageRanger || increaseCollRanger)
            {
                // Finds the lowest tierLevel in the ultrarare list, starting from 999 so that the
                // first entry replaces it. With an empty list the minimum stays 999 and the check
                // below fails.
                int minRareLevel = 999;
                for (int i = 0; i < TowerManager.Instance.ultrarareTowers.Count; i++)
                {
                    if (TowerManager.Instance.ultrarareTowers[i].tierLevel < minRareLevel)
                    {
                        minRareLevel = TowerManager.Instance.ultrarareTowers[i].tierLevel;
                    }
                }

                // A collection point is counted when this hero's tier equals the group minimum.
                // For example, with tiers 3, 2 and 2 in the list and the ranger now at tier 2, the
                // minimum is 2, so heroColl4 and statHeroCollections each go up by one.
                if (minRareLevel == ranger.tierLevel)
                {
                    GameManager.Instance.heroColl4 += 1;
                    GameManager.Instance.statHeroCollections += 1;
                }
            }

            //Check collections
            if (sendUnlockMessageAssassin || increaseCollAssassin)
            {
                // Same minimum-tier test for the assassin, but over the legendary list and
                // counting into heroColl5.
                int minRareLevel = 999;
                for (int i = 0; i < TowerManager.Instance.legendaryTowers.Count; i++)
                {
                    if (TowerManager.Instance.legendaryTowers[i].tierLevel < minRareLevel)
                    {
                        minRareLevel = TowerManager.Instance.legendaryTowers[i].tierLevel;
                    }
                }

                if (minRareLevel == assassin.tierLevel)
                {
                    GameManager.Instance.heroColl5 += 1;
                    GameManager.Instance.statHeroCollections += 1;
                }
            }

        } else if (savePurchaseId == IapManagerKong.iapProPack) {
            // Fixed grants for the pro pack: 30000 gold, 500 each of resBps and resGems, and 20 on
            // the money counters.
            GameManager.Instance.iapProPack = true;
            GameManager.Instance.resGold += 30000;
            GameManager.Instance.resBps += 500;
            GameManager.Instance.resGems += 500;
            GameManager.Instance.statMoneySpent += 20;
            GameManager.Instance.leadMoneyDaily += 20;

            UIManager.Instance.packPanelMain.SetActive(false);
            UIManager.Instance.packProButton.SetActive(false);

            //Tower
            Tower necromancer = TowerManager.Instance.necromancer;
            // Same +5 or unlock step as the starter pack, here for the necromancer.
            bool increaseCollNecromancer = false;
            bool sendUnlockMessageNecromancer = false;
            if (necromancer.isUnlocked)
            {
                necromancer.currTierAmt += 5;
                if (necromancer.currTierAmt >= necromancer.nextTierAmt)
                {
                    increaseCollNecromancer = true;
                    necromancer.tierLevel += 1;
                    necromancer.lastTierAmt = necromancer.nextTierAmt;
                    necromancer.nextTierAmt += 5 * necromancer.tierLevel;
                }
            }
            else
            {
                sendUnlockMessageNecromancer = true;
                necromancer.isUnlocked = true;
                necromancer.tierLevel = 1;
                GameManager.Instance.statHeroesUnlocked++;
            }


            //Tower
            Tower warden = TowerManager.Instance.warden;
            // Same step for the warden, with its own flags.
            bool increaseCollWarden = false;
            bool sendUnlockMessageWarden = false;
            if (warden.isUnlocked)
            {
                warden.currTierAmt += 5;
                if (warden.currTierAmt >= warden.nextTierAmt)
                {
                    increaseCollWarden = true;
                    warden.tierLevel += 1;
                    warden.lastTierAmt = warden.nextTierAmt;
                    warden.nextTierAmt += 5 * warden.tierLevel;
                }
            }
            else
            {
                sendUnlockMessageWarden = true;
                warden.isUnlocked = true;
                warden.tierLevel = 1;
                GameManager.Instance.statHeroesUnlocked++;
            }

            //Check collections
            if (sendUnlockMessageNecromancer || increaseCollNecromancer)
            {
                // Minimum tier over the mythic list, compared with the necromancer's tier to award
                // heroColl6.
                int minRareLevel = 999;
                for (int i = 0; i < TowerManager.Instance.mythicTowers.Count; i++)
                {
                    if (TowerManager.Instance.mythicTowers[i].tierLevel < minRareLevel)
                    {
                        minRareLevel = TowerManager.Instance.mythicTowers[i].tierLevel;
                    }
                }

                if (minRareLevel == necromancer.tierLevel)
                {
                    GameManager.Instance.heroColl6 += 1;
                    GameManager.Instance.statHeroCollections += 1;
                }
            }

            //Check collections
            if (sendUnlockMessageWarden || increaseCollWarden)
            {
                // Minimum tier over the celestial list, compared with the warden's tier to award
                // heroColl7.
                int minRareLevel = 999;
                for (int i = 0; i < TowerManager.Instance.celestialTowers.Count; i++)
                {
                    if (TowerManager.Instance.celestialTowers[i].tierLevel < minRareLevel)
                    {
                        minRareLevel = TowerManager.Instance.celestialTowers[i].tierLevel;
                    }
                }

                if (minRareLevel == warden.tierLevel)
                {
                    GameManager.Instance.heroColl7 += 1;
                    GameManager.Instance.statHeroCollections += 1;
                }
            }

        } else if (savePurchaseId == IapManagerKong.iapEpicPack) {
            // Fixed grants for the epic pack: 100000 gold, 1000 each of resBps and resGems, and 35
            // on the money counters.
            GameManager.Instance.iapEpicPack = true;
            GameManager.Instance.resGold += 100000;
            GameManager.Instance.resBps += 1000;
            GameManager.Instance.resGems += 1000;
            GameManager.Instance.statMoneySpent += 35;
            GameManager.Instance.leadMoneyDaily += 35;

            UIManager.Instance.packPanelMain.SetActive(false);
            UIManager.Instance.packEpicButton.SetActive(false);

            //Tower
            Tower godOfPrecision = TowerManager.Instance.godOfPrecision;
            // Same +5 or unlock step for godOfPrecision.
            bool increaseCollGodOfPrecision = false;
            bool sendUnlockMessageGodOfPrecision = false;
            if (godOfPrecision.isUnlocked)
            {
                godOfPrecision.currTierAmt += 5;
                if (godOfPrecision.currTierAmt >= godOfPrecision.nextTierAmt)
                {
                    increaseCollGodOfPrecision = true;
                    godOfPrecision.tierLevel += 1;
                    godOfPrecision.lastTierAmt = godOfPrecision.nextTierAmt;
                    godOfPrecision.nextTierAmt += 5 * godOfPrecision.tierLevel;
                }
            }
            else
            {
                sendUnlockMessageGodOfPrecision = true;
                godOfPrecision.isUnlocked = true;
                godOfPrecision.tierLevel = 1;
                GameManager.Instance.statHeroesUnlocked++;
            }


            //Tower
            Tower godOfWar = TowerManager.Instance.godOfWar;
            // Same step for godOfWar.
            bool increaseCollGodOfWar = false;
            bool sendUnlockMessageGodOfWar = false;
            if (godOfWar.isUnlocked)
            {
                godOfWar.currTierAmt += 5;
                if (godOfWar.currTierAmt >= godOfWar.nextTierAmt)
                {
                    increaseCollGodOfWar = true;
                    godOfWar.tierLevel += 1;
                    godOfWar.lastTierAmt = godOfWar.nextTierAmt;
                    godOfWar.nextTierAmt += 5 * godOfWar.tierLevel;
                }
            }
            else
            {
                sendUnlockMessageGodOfWar = true;
                godOfWar.isUnlocked = true;
                godOfWar.tierLevel = 1;
                GameManager.Instance.statHeroesUnlocked++;
            }

            //Check collections
            if (sendUnlockMessageGodOfPrecision || increaseCollGodOfPrecision)
            {
                // Both epic heroes are checked against the god list and both count into heroColl8,
                // so one purchase can add up to two to that counter.
                int minRareLevel = 999;
                for (int i = 0; i < TowerManager.Instance.godTowers.Count; i++)
                {
                    if (TowerManager.Instance.godTowers[i].tierLevel < minRareLevel)
                    {
                        minRareLevel = TowerManager.Instance.godTowers[i].tierLevel;
                    }
                }

                if (minRareLevel == godOfPrecision.tierLevel)
                {
                    GameManager.Instance.heroColl8 += 1;
                    GameManager.Instance.statHeroCollections += 1;
                }
            }

            //Check collections
            if (sendUnlockMessageGodOfWar || increaseCollGodOfWar)
            {
                // Recomputes the same minimum after godOfPrecision may have changed. A tier-up of
                // godOfPrecision is therefore already reflected when godOfWar is compared.
                int minRareLevel = 999;
                for (int i = 0; i < TowerManager.Instance.godTowers.Count; i++)
                {
                    if (TowerManager.Instance.godTowers[i].tierLevel < minRareLevel)
                    {
                        minRareLevel = TowerManager.Instance.godTowers[i].tierLevel;
                    }
                }

                if (minRareLevel == godOfWar.tierLevel)
                {
                    GameManager.Instance.heroColl8 += 1;
                    GameManager.Instance.statHeroCollections += 1;
                }
            }

        } else if (savePurchaseId == IapManagerKong.iapOfflinePerk) {
            // Sets the offline gold flag and hides both offline-gold prompts, then replays the
            // offline gold reward with the time amount the UI stored, so the pending reward is
            // paid with the flag already on.
            GameManager.Instance.iapOfflineGold = true;
            GameManager.Instance.statMoneySpent += 5;
            GameManager.Instance.leadMoneyDaily += 5;

            UIManager.Instance.offGoldNoIap.SetActive(false);
            UIManager.Instance.offGoldYesIap.SetActive(false);
            UIManager.Instance.doOfflineGold(UIManager.Instance.saveOfflineTimeAmt);

        } else if (savePurchaseId == IapManagerKong.iapSlayerBundle) {
            // The slayer bundle sets the same flags as the separate 2x hero damage and 2x gold
            // drop items, plus 250 gems and 18 on the money counters.
            GameManager.Instance.iapSlayerBundle = true;
            GameManager.Instance.statMoneySpent += 18;
            GameManager.Instance.leadMoneyDaily += 18;
            GameManager.Instance.iap2xHeroDamage = true;
            GameManager.Instance.iap2xGoldDrop = true;
            GameManager.Instance.resGems += 250;

        } else if (savePurchaseId == IapManagerKong.iapProgressBundle) {
            // The progress bundle sets the 2x game speed flag and speed setting and the rarer
            // heroes flag, with 250 gems and 22 on the money counters.
            GameManager.Instance.iapProgressBundle = true;
            GameManager.Instance.statMoneySpent += 22;
            GameManager.Instance.leadMoneyDaily += 22;
            GameManager.Instance.iap2xGameSpeed = true;
            GameManager.Instance.settings2xSpeed = 2;
            GameManager.Instance.iap2xRarerHeroes = true;
            GameManager.Instance.resGems += 250;

        } else if (savePurchaseId == IapManagerKong.iapBountyKeys1) {
            // Bounty keys only raise resSps; the skill tree panel is refreshed here because the
            // shared refresh after the chain does not touch it.
            GameManager.Instance.resSps += 10;
            GameManager.Instance.statMoneySpent += 5;
            GameManager.Instance.leadMoneyDaily += 5;
            skillTreePanel.updatePanel();

        } else if (savePurchaseId == IapManagerKong.iapBountyKeys2) {
            // Second key tier: 50 resSps for 20 on the money counters.
            GameManager.Instance.resSps += 50;
            GameManager.Instance.statMoneySpent += 20;
            GameManager.Instance.leadMoneyDaily += 20;
            skillTreePanel.updatePanel();

        } else if (savePurchaseId == IapManagerKong.iapBountyKeys3) {
            // Third key tier: 150 resSps for 50 on the money counters.
            GameManager.Instance.resSps += 150;
            GameManager.Instance.statMoneySpent += 50;
            GameManager.Instance.leadMoneyDaily += 50;
            skillTreePanel.updatePanel();
        }


        // Runs for every success, whatever the branch, so both shop panels and the resource bar
        // show the new values before the save.
        iapPanel.updatePanel();
        adIapPanel.updatePanel();
        UIManager.Instance.updateResourcePanel();

        // Persists the granted rewards before the store items are consumed below.
        DataManager.Instance.saveData(true);

        // Page-side step that asks the store for the user's item list and calls useItemInstance on
        // every item returned, logging each result to the browser console. None of these results
        // is sent back to the game.
        Application.ExternalEval("\n" +
            "            kongregate.mtx.requestUserItemList(null, function(result){" + "\n" +
            "                console.log('requestUserItemList result:');" + "\n" +
            "                console.log(result);" + "\n" +
            "                if(result.success){" + "\n" +
            "                    for(var i = 0; i < result.data.length; i++ ){" + "\n" +
            "                        var item = result.data[i];" + "\n" +
            "                        console.log('consuming '+item.identifier+' id: '+item.id);" + "\n" +
            "                        kongregate.mtx.useItemInstance(item.id, function(result){" + "\n" +
            "                            console.log('consume item '+result.id+' result: '+result.success);" + "\n" +
            "                        });" + "\n" +
            "                     }" + "\n" +
            "                }else{" + "\n" +
            "                    console.log('request user items failed');" + "\n" +
            "                }" + "\n" +
            "            });");


        // Cleared last so the branch chain above could read the id; the next buy call sets it
        // again.
        savePurchaseId = "";
    }

    /// <summary>
    /// Shared by all buy methods to show the black background with the "purchasing" view and hide
    /// any earlier success or failure view. It is called before the JavaScript is sent, so the
    /// overlay is up while the store dialog runs.
    /// </summary>
    public void initiatePurchase()
    {
        Debug.Log("purchase initiated");
        UIManager.Instance.iapBlackBg.SetActive (true);
        UIManager.Instance.iapPurchasing.SetActive (true);
        UIManager.Instance.iapFailed.SetActive (false);
        UIManager.Instance.iapSuccessful.SetActive (false);
    }

    /// <summary>
    /// Called from the page through SendMessage when purchaseItems reports no success. It grants
    /// nothing: it swaps to the "failed" view and drops the stored id, so a late success message
    /// would match no reward branch.
    /// </summary>
    public void OnKongregatePurchaseResultFailed(string notUsed)
    {
        Debug.Log("purchase failed");
        UIManager.Instance.iapBlackBg.SetActive (true);
        UIManager.Instance.iapPurchasing.SetActive (false);
        UIManager.Instance.iapFailed.SetActive (true);
        UIManager.Instance.iapSuccessful.SetActive (false);

        savePurchaseId = "";
    }








    /// <summary>
    /// Opens the store's credit purchase dialog for a logged-in player; otherwise it shows the
    /// registration box and stops.
    /// </summary>
    public void getKongKreds() {
        // Purchases need a store account, so a guest gets the registration box instead and no
        // overlay or stored id is set.
        if (!LoginManager.Instance.PlayerLoggedIntoKongregate) {
            //Kongregate Register box
            Application.ExternalEval (
                "\n" +
                "                kongregate.services.showRegistrationBox();\n" +
                "            ");
            return;
        }

        Debug.Log("open kong offers");
        // ExternalCall invokes the named page function with "offers" as its single argument.
        Application.ExternalCall("kongregate.mtx.showKredPurchaseDialog", "offers");
    }




    /// <summary>
    /// Template for every buy method below: the login check, then initiatePurchase, then storing
    /// the id, then the page call. Storing the id must happen before the JavaScript is sent,
    /// because the success handler reads it when the page's callback arrives.
    /// </summary>
    public void buy2xGameSpeed()
    {
        // A guest sees the registration box and the method returns before any overlay or stored id
        // is set.
        if (!LoginManager.Instance.PlayerLoggedIntoKongregate)
        {
            //Kongregate Register box
            Application.ExternalEval(
                "\n" +
                    "                kongregate.services.showRegistrationBox();\n" +
                    "            ");
            return;
        }

        // Puts up the "purchasing" overlay, which stays until a success or failure callback swaps
        // the view.
        initiatePurchase();

        // Recorded so the success handler can choose the game speed branch.
        savePurchaseId = IapManagerKong.iap2xGameSpeed;

        // Asks the store to buy the item and, in its callback, gets the Unity object and sends the
        // result to the GameObject named in Start, calling the success or failure handler with an
        // empty string.
        Application.ExternalEval(
            "\n" +
            "\t            kongregate.mtx.purchaseItems(['ihtd.2xgamespeed'], function(result){\n" +
            "\t                var unityObject = kongregateUnitySupport.getUnityObject();\n" +
            "\t                if(result.success){\n" +
            "\t                    unityObject.SendMessage('IapManagerKong', 'OnKongregatePurchaseResultSuccess', '');\n" +
            "\t                }else{\n" +
            "\t                    unityObject.SendMessage('IapManagerKong', 'OnKongregatePurchaseResultFailed', '');\n" +
            "\t                }\n" +
            "\t            });");
    }

    /// <summary>
    /// Same flow as buy2xGameSpeed for the 2x gold drop item.
    /// </summary>
    public void buy2xGoldDrop()
    {
        if (!LoginManager.Instance.PlayerLoggedIntoKongregate)
        {
            //Kongregate Register box
            Application.ExternalEval(
                "\n" +
                "                kongregate.services.showRegistrationBox();\n" +
                "            ");
            return;
        }

        initiatePurchase();

        // Selects the gold drop branch, which sets the flag and adds 100 gems.
        savePurchaseId = IapManagerKong.iap2xGoldDrop;

        Application.ExternalEval(
            "\n" +
            "\t            kongregate.mtx.purchaseItems(['ihtd.2xgolddrop'], function(result){\n" +
            "\t                var unityObject = kongregateUnitySupport.getUnityObject();\n" +
            "\t                if(result.success){\n" +
            "\t                    unityObject.SendMessage('IapManagerKong', 'OnKongregatePurchaseResultSuccess', '');\n" +
            "\t                }else{\n" +
            "\t                    unityObject.SendMessage('IapManagerKong', 'OnKongregatePurchaseResultFailed', '');\n" +
            "\t                }\n" +
            "\t            });");
    }

    /// <summary>
    /// Same flow for the 2x hero damage item.
    /// </summary>
    public void buy2xHeroDamage()
    {
        if (!LoginManager.Instance.PlayerLoggedIntoKongregate)
        {
            //Kongregate Register box
            Application.ExternalEval(
                "\n" +
                    "                kongregate.services.showRegistrationBox();\n" +
                    "            ");
            return;
        }

        initiatePurchase();

        // Selects the hero damage branch, which sets the flag and adds 100 gems.
        savePurchaseId = IapManagerKong.iap2xHeroDamage;

        Application.ExternalEval(
            "\n" +
            "\t            kongregate.mtx.purchaseItems(['ihtd.2xherodamage'], function(result){\n" +
            "\t                var unityObject = kongregateUnitySupport.getUnityObject();\n" +
            "\t                if(result.success){\n" +
            "\t                    unityObject.SendMessage('IapManagerKong', 'OnKongregatePurchaseResultSuccess', '');\n" +
            "\t                }else{\n" +
            "\t                    unityObject.SendMessage('IapManagerKong', 'OnKongregatePurchaseResultFailed', '');\n" +
            "\t                }\n" +
            "\t            });");
    }

    /// <summary>
    /// Same flow for the 2x rarer heroes item.
    /// </summary>
    public void buy2xRarerHeroes()
    {
        if (!LoginManager.Instance.PlayerLoggedIntoKongregate)
        {
            //Kongregate Register box
            Application.ExternalEval(
                "\n" +
                    "                kongregate.services.showRegistrationBox();\n" +
                    "            ");
            return;
        }

        initiatePurchase();

        // Selects the rarer heroes branch, which adds 15 to the money counters and 200 gems.
        savePurchaseId = IapManagerKong.iap2xRarerHeroes;

        Application.ExternalEval(
            "\n" +
            "\t            kongregate.mtx.purchaseItems(['ihtd.2xrarerheroes'], function(result){\n" +
            "\t                var unityObject = kongregateUnitySupport.getUnityObject();\n" +
            "\t                if(result.success){\n" +
            "\t                    unityObject.SendMessage('IapManagerKong', 'OnKongregatePurchaseResultSuccess', '');\n" +
            "\t                }else{\n" +
            "\t                    unityObject.SendMessage('IapManagerKong', 'OnKongregatePurchaseResultFailed', '');\n" +
            "\t                }\n" +
            "\t            });");
    }



    /// <summary>
    /// Same flow for the first resource pack.
    /// </summary>
    public void buyRes1()
    {
        if (!LoginManager.Instance.PlayerLoggedIntoKongregate)
        {
            //Kongregate Register box
            Application.ExternalEval(
                "\n" +
                    "                kongregate.services.showRegistrationBox();\n" +
                    "            ");
            return;
        }

        initiatePurchase();

        // The success handler has no branch comparing against iapRes1, so with this id only the
        // shared refresh, save and item consumption run.
        savePurchaseId = IapManagerKong.iapRes1;

        Application.ExternalEval(
            "\n" +
            "\t            kongregate.mtx.purchaseItems(['ihtd.res1'], function(result){\n" +
            "\t                var unityObject = kongregateUnitySupport.getUnityObject();\n" +
            "\t                if(result.success){\n" +
            "\t                    unityObject.SendMessage('IapManagerKong', 'OnKongregatePurchaseResultSuccess', '');\n" +
            "\t                }else{\n" +
            "\t                    unityObject.SendMessage('IapManagerKong', 'OnKongregatePurchaseResultFailed', '');\n" +
            "\t                }\n" +
            "\t            });");
    }

    /// <summary>
    /// Same flow for the second resource pack, whose reward amounts come from the shop panel's "1"
    /// fields.
    /// </summary>
    public void buyRes2()
    {
        if (!LoginManager.Instance.PlayerLoggedIntoKongregate)
        {
            //Kongregate Register box
            Application.ExternalEval(
                "\n" +
                    "                kongregate.services.showRegistrationBox();\n" +
                    "            ");
            return;
        }

        initiatePurchase();

        savePurchaseId = IapManagerKong.iapRes2;

        Application.ExternalEval(
            "\n" +
            "\t            kongregate.mtx.purchaseItems(['ihtd.res2'], function(result){\n" +
            "\t                var unityObject = kongregateUnitySupport.getUnityObject();\n" +
            "\t                if(result.success){\n" +
            "\t                    unityObject.SendMessage('IapManagerKong', 'OnKongregatePurchaseResultSuccess', '');\n" +
            "\t                }else{\n" +
            "\t                    unityObject.SendMessage('IapManagerKong', 'OnKongregatePurchaseResultFailed', '');\n" +
            "\t                }\n" +
            "\t            });");
    }

    /// <summary>
    /// Same flow for the third resource pack, the one whose amounts can come from either shop
    /// panel.
    /// </summary>
    public void buyRes3()
    {
        if (!LoginManager.Instance.PlayerLoggedIntoKongregate)
        {
            //Kongregate Register box
            Application.ExternalEval(
                "\n" +
                    "                kongregate.services.showRegistrationBox();\n" +
                    "            ");
            return;
        }

        initiatePurchase();

        // The success handler checks which panel is active when the result arrives, not when this
        // call was made.
        savePurchaseId = IapManagerKong.iapRes3;

        Application.ExternalEval(
            "\n" +
            "\t            kongregate.mtx.purchaseItems(['ihtd.res3'], function(result){\n" +
            "\t                var unityObject = kongregateUnitySupport.getUnityObject();\n" +
            "\t                if(result.success){\n" +
            "\t                    unityObject.SendMessage('IapManagerKong', 'OnKongregatePurchaseResultSuccess', '');\n" +
            "\t                }else{\n" +
            "\t                    unityObject.SendMessage('IapManagerKong', 'OnKongregatePurchaseResultFailed', '');\n" +
            "\t                }\n" +
            "\t            });");
    }

    /// <summary>
    /// Same flow for the fourth resource pack, paid from the shop panel's "3" fields.
    /// </summary>
    public void buyRes4()
    {
        if (!LoginManager.Instance.PlayerLoggedIntoKongregate)
        {
            //Kongregate Register box
            Application.ExternalEval(
                "\n" +
                    "                kongregate.services.showRegistrationBox();\n" +
                    "            ");
            return;
        }

        initiatePurchase();

        savePurchaseId = IapManagerKong.iapRes4;

        Application.ExternalEval(
            "\n" +
            "\t            kongregate.mtx.purchaseItems(['ihtd.res4'], function(result){\n" +
            "\t                var unityObject = kongregateUnitySupport.getUnityObject();\n" +
            "\t                if(result.success){\n" +
            "\t                    unityObject.SendMessage('IapManagerKong', 'OnKongregatePurchaseResultSuccess', '');\n" +
            "\t                }else{\n" +
            "\t                    unityObject.SendMessage('IapManagerKong', 'OnKongregatePurchaseResultFailed', '');\n" +
            "\t                }\n" +
            "\t            });");
    }

    /// <summary>
    /// Same flow for the fifth resource pack, paid from the shop panel's "4" fields.
    /// </summary>
    public void buyRes5()
    {
        if (!LoginManager.Instance.PlayerLoggedIntoKongregate)
        {
            //Kongregate Register box
            Application.ExternalEval(
                "\n" +
                    "                kongregate.services.showRegistrationBox();\n" +
                    "            ");
            return;
        }

        initiatePurchase();

        savePurchaseId = IapManagerKong.iapRes5;

        Application.ExternalEval(
            "\n" +
            "\t            kongregate.mtx.purchaseItems(['ihtd.res5'], function(result){\n" +
            "\t                var unityObject = kongregateUnitySupport.getUnityObject();\n" +
            "\t                if(result.success){\n" +
            "\t                    unityObject.SendMessage('IapManagerKong', 'OnKongregatePurchaseResultSuccess', '');\n" +
            "\t                }else{\n" +
            "\t                    unityObject.SendMessage('IapManagerKong', 'OnKongregatePurchaseResultFailed', '');\n" +
            "\t                }\n" +
            "\t            });");
    }

    /// <summary>
    /// Same flow for the sixth resource pack, paid from the shop panel's "5" fields.
    /// </summary>
    public void buyRes6()
    {
        if (!LoginManager.Instance.PlayerLoggedIntoKongregate)
        {
            //Kongregate Register box
            Application.ExternalEval(
                "\n" +
                    "                kongregate.services.showRegistrationBox();\n" +
                    "            ");
            return;
        }

        initiatePurchase();

        savePurchaseId = IapManagerKong.iapRes6;

        Application.ExternalEval(
            "\n" +
            "\t            kongregate.mtx.purchaseItems(['ihtd.res6'], function(result){\n" +
            "\t                var unityObject = kongregateUnitySupport.getUnityObject();\n" +
            "\t                if(result.success){\n" +
            "\t                    unityObject.SendMessage('IapManagerKong', 'OnKongregatePurchaseResultSuccess', '');\n" +
            "\t                }else{\n" +
            "\t                    unityObject.SendMessage('IapManagerKong', 'OnKongregatePurchaseResultFailed', '');\n" +
            "\t                }\n" +
            "\t            });");
    }

    /// <summary>
    /// Same flow for the tournament boost; on success its offer panel is hidden and the tournament
    /// buttons are rebuilt.
    /// </summary>
    public void buyTournBoost()
    {
        if (!LoginManager.Instance.PlayerLoggedIntoKongregate)
        {
            //Kongregate Register box
            Application.ExternalEval(
                "\n" +
                    "                kongregate.services.showRegistrationBox();\n" +
                    "            ");
            return;
        }

        initiatePurchase();

        savePurchaseId = IapManagerKong.iapTournBoost;

        Application.ExternalEval(
            "\n" +
            "\t            kongregate.mtx.purchaseItems(['ihtd.tournboost'], function(result){\n" +
            "\t                var unityObject = kongregateUnitySupport.getUnityObject();\n" +
            "\t                if(result.success){\n" +
            "\t                    unityObject.SendMessage('IapManagerKong', 'OnKongregatePurchaseResultSuccess', '');\n" +
            "\t                }else{\n" +
            "\t                    unityObject.SendMessage('IapManagerKong', 'OnKongregatePurchaseResultFailed', '');\n" +
            "\t                }\n" +
            "\t            });");
    }

    /// <summary>
    /// Same flow for the starter pack, whose success branch also advances or unlocks two heroes.
    /// </summary>
    public void buyStarterPack()
    {
        if (!LoginManager.Instance.PlayerLoggedIntoKongregate)
        {
            //Kongregate Register box
            Application.ExternalEval(
                "\n" +
                    "                kongregate.services.showRegistrationBox();\n" +
                    "            ");
            return;
        }

        initiatePurchase();

        // Selects the starter pack branch, which also hides the pack window and the starter
        // button.
        savePurchaseId = IapManagerKong.iapStarterPack;

        Application.ExternalEval(
            "\n" +
            "\t            kongregate.mtx.purchaseItems(['ihtd.starterpack'], function(result){\n" +
            "\t                var unityObject = kongregateUnitySupport.getUnityObject();\n" +
            "\t                if(result.success){\n" +
            "\t                    unityObject.SendMessage('IapManagerKong', 'OnKongregatePurchaseResultSuccess', '');\n" +
            "\t                }else{\n" +
            "\t                    unityObject.SendMessage('IapManagerKong', 'OnKongregatePurchaseResultFailed', '');\n" +
            "\t                }\n" +
            "\t            });");
    }

    /// <summary>
    /// Same flow for the pro pack, which advances or unlocks the necromancer and warden on success.
    /// </summary>
    public void buyProPack()
    {
        if (!LoginManager.Instance.PlayerLoggedIntoKongregate)
        {
            //Kongregate Register box
            Application.ExternalEval(
                "\n" +
                    "                kongregate.services.showRegistrationBox();\n" +
                    "            ");
            return;
        }

        initiatePurchase();

        savePurchaseId = IapManagerKong.iapProPack;

        Application.ExternalEval(
            "\n" +
            "\t            kongregate.mtx.purchaseItems(['ihtd.propack'], function(result){\n" +
            "\t                var unityObject = kongregateUnitySupport.getUnityObject();\n" +
            "\t                if(result.success){\n" +
            "\t                    unityObject.SendMessage('IapManagerKong', 'OnKongregatePurchaseResultSuccess', '');\n" +
            "\t                }else{\n" +
            "\t                    unityObject.SendMessage('IapManagerKong', 'OnKongregatePurchaseResultFailed', '');\n" +
            "\t                }\n" +
            "\t            });");
    }

    /// <summary>
    /// Same flow for the epic pack, which advances or unlocks the two god heroes on success.
    /// </summary>
    public void buyEpicPack()
    {
        if (!LoginManager.Instance.PlayerLoggedIntoKongregate)
        {
            //Kongregate Register box
            Application.ExternalEval(
                "\n" +
                    "                kongregate.services.showRegistrationBox();\n" +
                    "            ");
            return;
        }

        initiatePurchase();

        savePurchaseId = IapManagerKong.iapEpicPack;

        Application.ExternalEval(
            "\n" +
            "\t            kongregate.mtx.purchaseItems(['ihtd.epicpack'], function(result){\n" +
            "\t                var unityObject = kongregateUnitySupport.getUnityObject();\n" +
            "\t                if(result.success){\n" +
            "\t                    unityObject.SendMessage('IapManagerKong', 'OnKongregatePurchaseResultSuccess', '');\n" +
            "\t                }else{\n" +
            "\t                    unityObject.SendMessage('IapManagerKong', 'OnKongregatePurchaseResultFailed', '');\n" +
            "\t                }\n" +
            "\t            });");
    }

    /// <summary>
    /// Same flow for the offline gold perk. On success it pays the stored offline amount at once,
    /// so the UI's saved offline time must still be set when the result arrives.
    /// </summary>
    public void buyOfflinePerk()
    {
        if (!LoginManager.Instance.PlayerLoggedIntoKongregate)
        {
            //Kongregate Register box
            Application.ExternalEval(
                "\n" +
                    "                kongregate.services.showRegistrationBox();\n" +
                    "            ");
            return;
        }

        initiatePurchase();

        savePurchaseId = IapManagerKong.iapOfflinePerk;

        Application.ExternalEval(
            "\n" +
            "\t            kongregate.mtx.purchaseItems(['ihtd.offlineperk'], function(result){\n" +
            "\t                var unityObject = kongregateUnitySupport.getUnityObject();\n" +
            "\t                if(result.success){\n" +
            "\t                    unityObject.SendMessage('IapManagerKong', 'OnKongregatePurchaseResultSuccess', '');\n" +
            "\t                }else{\n" +
            "\t                    unityObject.SendMessage('IapManagerKong', 'OnKongregatePurchaseResultFailed', '');\n" +
            "\t                }\n" +
            "\t            });");
    }

    /// <summary>
    /// Same flow for the slayer bundle, which sets two 2x flags on success.
    /// </summary>
    public void buySlayerBundle()
    {
        if (!LoginManager.Instance.PlayerLoggedIntoKongregate)
        {
            //Kongregate Register box
            Application.ExternalEval(
                "\n" +
                    "                kongregate.services.showRegistrationBox();\n" +
                    "            ");
            return;
        }

        initiatePurchase();

        savePurchaseId = IapManagerKong.iapSlayerBundle;

        Application.ExternalEval(
            "\n" +
            "\t            kongregate.mtx.purchaseItems(['ihtd.slayerbundle'], function(result){\n" +
            "\t                var unityObject = kongregateUnitySupport.getUnityObject();\n" +
            "\t                if(result.success){\n" +
            "\t                    unityObject.SendMessage('IapManagerKong', 'OnKongregatePurchaseResultSuccess', '');\n" +
            "\t                }else{\n" +
            "\t                    unityObject.SendMessage('IapManagerKong', 'OnKongregatePurchaseResultFailed', '');\n" +
            "\t                }\n" +
            "\t            });");
    }

    /// <summary>
    /// Same flow for the progress bundle, which sets the game speed and rarer heroes flags on
    /// success.
    /// </summary>
    public void buyProgressBundle()
    {
        if (!LoginManager.Instance.PlayerLoggedIntoKongregate)
        {
            //Kongregate Register box
            Application.ExternalEval(
                "\n" +
                    "                kongregate.services.showRegistrationBox();\n" +
                    "            ");
            return;
        }

        initiatePurchase();

        savePurchaseId = IapManagerKong.iapProgressBundle;

        Application.ExternalEval(
            "\n" +
            "\t            kongregate.mtx.purchaseItems(['ihtd.progressbundle'], function(result){\n" +
            "\t                var unityObject = kongregateUnitySupport.getUnityObject();\n" +
            "\t                if(result.success){\n" +
            "\t                    unityObject.SendMessage('IapManagerKong', 'OnKongregatePurchaseResultSuccess', '');\n" +
            "\t                }else{\n" +
            "\t                    unityObject.SendMessage('IapManagerKong', 'OnKongregatePurchaseResultFailed', '');\n" +
            "\t                }\n" +
            "\t            });");
    }

    /// <summary>
    /// Same flow for the first bounty key tier.
    /// </summary>
    public void buyBountyKeys1()
    {
        if (!LoginManager.Instance.PlayerLoggedIntoKongregate)
        {
            //Kongregate Register box
            Application.ExternalEval(
                "\n" +
                    "                kongregate.services.showRegistrationBox();\n" +
                    "            ");
            return;
        }

        initiatePurchase();

        savePurchaseId = IapManagerKong.iapBountyKeys1;

        Application.ExternalEval(
            "\n" +
            "\t            kongregate.mtx.purchaseItems(['ihtd.bountykeys1'], function(result){\n" +
            "\t                var unityObject = kongregateUnitySupport.getUnityObject();\n" +
            "\t                if(result.success){\n" +
            "\t                    unityObject.SendMessage('IapManagerKong', 'OnKongregatePurchaseResultSuccess', '');\n" +
            "\t                }else{\n" +
            "\t                    unityObject.SendMessage('IapManagerKong', 'OnKongregatePurchaseResultFailed', '');\n" +
            "\t                }\n" +
            "\t            });");
    }

    /// <summary>
    /// Same flow for the second bounty key tier.
    /// </summary>
    public void buyBountyKeys2()
    {
        if (!LoginManager.Instance.PlayerLoggedIntoKongregate)
        {
            //Kongregate Register box
            Application.ExternalEval(
                "\n" +
                    "                kongregate.services.showRegistrationBox();\n" +
                    "            ");
            return;
        }

        initiatePurchase();

        savePurchaseId = IapManagerKong.iapBountyKeys2;

        Application.ExternalEval(
            "\n" +
            "\t            kongregate.mtx.purchaseItems(['ihtd.bountykeys2'], function(result){\n" +
            "\t                var unityObject = kongregateUnitySupport.getUnityObject();\n" +
            "\t                if(result.success){\n" +
            "\t                    unityObject.SendMessage('IapManagerKong', 'OnKongregatePurchaseResultSuccess', '');\n" +
            "\t                }else{\n" +
            "\t                    unityObject.SendMessage('IapManagerKong', 'OnKongregatePurchaseResultFailed', '');\n" +
            "\t                }\n" +
            "\t            });");
    }

    /// <summary>
    /// Same flow for the third bounty key tier; like the other key tiers, it refreshes the skill
    /// tree panel on success.
    /// </summary>
    public void buyBountyKeys3()
    {
        if (!LoginManager.Instance.PlayerLoggedIntoKongregate)
        {
            //Kongregate Register box
            Application.ExternalEval(
                "\n" +
                    "                kongregate.services.showRegistrationBox();\n" +
                    "            ");
            return;
        }

        initiatePurchase();

        savePurchaseId = IapManagerKong.iapBountyKeys3;

        Application.ExternalEval(
            "\n" +
            "\t            kongregate.mtx.purchaseItems(['ihtd.bountykeys3'], function(result){\n" +
            "\t                var unityObject = kongregateUnitySupport.getUnityObject();\n" +
            "\t                if(result.success){\n" +
            "\t                    unityObject.SendMessage('IapManagerKong', 'OnKongregatePurchaseResultSuccess', '');\n" +
            "\t                }else{\n" +
            "\t                    unityObject.SendMessage('IapManagerKong', 'OnKongregatePurchaseResultFailed', '');\n" +
            "\t                }\n" +
            "\t            });");
    }
}
