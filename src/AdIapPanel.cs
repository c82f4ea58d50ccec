/*
 * Marks purchased bundles in the ad and purchase panel and computes the resource amounts it
 * displays. updatePanel runs on enable. Non-WebGL builds check three bundles and WebGL builds
 * check two. A bundle's cover is activated when either of its paired purchases is owned, and
 * covers are only ever turned on here. The method then builds gold, gem and orb multipliers from
 * purchases, highest wave and generalTree6. It stores the amounts in the public resGold2, resGems2
 * and resOrbs2 fields and writes them to both label sets.
 */
using UnityEngine;
using UnityEngine.UI;

public class AdIapPanel : MonoBehaviour
{
    public GameObject adBundleCoverMobile, slayerBundleCoverMobile, progressBundleCoverMobile, slayerBundleCoverKong, progressBundleCoverKong;
    public int resGold2, resGems2, resOrbs2;
    public Text resGoldMobile2, resBpsMobile2, resGemsMobile2, resOrbsMobile2, resGoldKong2, resBpsKong2, resGemsKong2, resOrbsKong2;

    private void OnEnable()
    {
        updatePanel();
    }

    public void updatePanel()
    {
        //MOBILE PLATFORMS
        if (Application.platform != RuntimePlatform.WebGLPlayer)
        {
            if (GameManager.Instance.iapSkipAds == true || GameManager.Instance.iap2xAdRewards == true)
            {
                adBundleCoverMobile.SetActive(true);
            }
            if (GameManager.Instance.iap2xHeroDamage == true || GameManager.Instance.iap2xGoldDrop == true)
            {
                slayerBundleCoverMobile.SetActive(true);
            }
            if (GameManager.Instance.iap2xGameSpeed == true || GameManager.Instance.iap2xRarerHeroes == true)
            {
                progressBundleCoverMobile.SetActive(true);
            }
        }
        //KONGREGATE PLATFORM
        else
        {
            if (GameManager.Instance.iap2xHeroDamage == true || GameManager.Instance.iap2xGoldDrop == true)
            {
                slayerBundleCoverKong.SetActive(true);
            }
            if (GameManager.Instance.iap2xGameSpeed == true || GameManager.Instance.iap2xRarerHeroes == true)
            {
                progressBundleCoverKong.SetActive(true);
            }
        }

        //RESOURCES
        int altGold, altGems, altOrbs;

        altGold = 1;
        altGems = 1;
        altOrbs = 1;

        // Multipliers stack by multiplication. Highest wave 3500 with no purchases gives gold
        // 2x2x2x3 = 24, gems 2x2x3 = 12 and orbs 2x2x2 = 8, which is 1,200,000 gold, 6,000 gems
        // and 4,000 orbs.
        if (GameManager.Instance.iap2xGameSpeed == true)
        {
            altGold *= 2;
            altGems *= 2;
        }
        if (GameManager.Instance.iap2xGoldDrop == true)
        {
            altGold *= 2;
        }

        // The wave thresholds are cumulative, so a higher wave also keeps the bonuses of every
        // lower one.
        if (GameManager.Instance.statHighestWave >= 600)
        {
            altGold *= 2;
        }
        if (GameManager.Instance.statHighestWave >= 1000)
        {
            altGold *= 2;
            altGems *= 2;
            altOrbs *= 2;
        }
        if (GameManager.Instance.statHighestWave >= 2500)
        {
            altGold *= 2;
            altGems *= 2;
            altOrbs *= 2;
        }
        if (GameManager.Instance.statHighestWave >= 3500)
        {
            altGold *= 3;
            altGems *= 3;
            altOrbs *= 2;
        }

        if (GameManager.Instance.generalTree6 > 0)
        {
            altGold *= 2;
        }

        resGold2 = 50000 * altGold;
        resGems2 = 500 * altGems;
        resOrbs2 = 500 * altOrbs;

        // "n0" adds group separators with no decimals, and both platform label sets get the same
        // value.
        resGoldMobile2.text = "+" + resGold2.ToString("n0");
        resGoldKong2.text = "+" + resGold2.ToString("n0");

        resBpsMobile2.text = "+" + resGems2.ToString("n0");
        resBpsKong2.text = "+" + resGems2.ToString("n0");

        resGemsMobile2.text = "+" + resGems2.ToString("n0");
        resGemsKong2.text = "+" + resGems2.ToString("n0");

        resOrbsMobile2.text = "+" + resOrbs2.ToString("n0");
        resOrbsKong2.text = "+" + resOrbs2.ToString("n0");
    }
}
