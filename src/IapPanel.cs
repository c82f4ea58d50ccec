/*
 * Shows the in-app purchase panel and marks which upgrades the player already owns. Owned items
 * get a cover, read from flags on GameManager.Instance. Start picks the WebGL or mobile layout.
 * Each OnEnable calls updatePanel, which refreshes the covers, the timed speed offer and the bonus
 * amounts shown in the shop. buyTempSpeed spends resources on a timed speed boost and then redraws
 * this panel and the resource panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class IapPanel : MonoBehaviour
{
	public RectTransform contentRect;
	/// <summary>
	/// Only one of these two roots is shown: mobile stays active by default and Start swaps to the
	/// Kong one on WebGL.
	/// </summary>
	public GameObject contentMobile, contentKong;

	public GameObject skipAdsCoverMobile, adRewardsCoverMobile, gameSpeedCoverMobile, heroDamageCoverMobile, goldDropCoverMobile, rarerHeroesCoverMobile;
	public GameObject adBundleCoverMobile, slayerBundleCoverMobile, progressBundleCoverMobile;

	public GameObject gameSpeedCoverKong, heroDamageCoverKong, goldDropCoverKong, rarerHeroesCoverKong;
	public GameObject gameSpeedLock;

	public Button gameSpeedTempButton;
	public GameObject gameSpeedTempCoverKong, gameSpeedTempTimerKong;
	public Text gameSpeedTempTimeText, gameSpeedTempCostText;
	public GameObject slayerBundleCoverKong, progressBundleCoverKong;

	/// <summary>
	/// Bonus amounts for the five shop tiers, recomputed on every updatePanel call from base values
	/// times the multipliers.
	/// </summary>
	public int resGold1, resGold2, resGold3, resGold4, resGold5;
	public int resGems1, resGems2, resGems3, resGems4, resGems5;
	public int resOrbs1, resOrbs2, resOrbs3, resOrbs4, resOrbs5;

	public Text resGoldMobile1, resGoldMobile2, resGoldMobile3, resGoldMobile4, resGoldMobile5;
	public Text resBpsMobile1, resBpsMobile2, resBpsMobile3, resBpsMobile4, resBpsMobile5;
	public Text resGemsMobile1, resGemsMobile2, resGemsMobile3, resGemsMobile4, resGemsMobile5;
	public Text resOrbsMobile1, resOrbsMobile2, resOrbsMobile3, resOrbsMobile4, resOrbsMobile5;

	public Text resGoldKong1, resGoldKong2, resGoldKong3, resGoldKong4, resGoldKong5;
	public Text resBpsKong1, resBpsKong2, resBpsKong3, resBpsKong4, resBpsKong5;
	public Text resGemsKong1, resGemsKong2, resGemsKong3, resGemsKong4, resGemsKong5;
	public Text resOrbsKong1, resOrbsKong2, resOrbsKong3, resOrbsKong4, resOrbsKong5;

	/// <summary>
	/// Unity calls OnEnable before Start, so the first updatePanel runs before this swap. That
	/// order is harmless because updatePanel checks the platform itself.
	/// </summary>
	void Start ()
	{
		if (Application.platform == RuntimePlatform.WebGLPlayer)
		{
			contentMobile.SetActive(false);
			contentKong.SetActive(true);
			// The WebGL content is taller, so the scroll area height is set to 2050 while the
			// current width is kept.
			contentRect.sizeDelta = new Vector2(contentRect.sizeDelta.x, 2050f);
		}
	}

	void OnEnable ()
	{
		updatePanel();
	}

	public void updatePanel ()
	{
		if (Application.platform != RuntimePlatform.WebGLPlayer)
		{
		// Mobile
		if (GameManager.Instance.iapSkipAds) {skipAdsCoverMobile.SetActive(true);}
		if (GameManager.Instance.iap2xAdRewards) {adRewardsCoverMobile.SetActive(true);}
		if (GameManager.Instance.iap2xGameSpeed) {gameSpeedCoverMobile.SetActive(true);}
		if (GameManager.Instance.iap2xHeroDamage) {heroDamageCoverMobile.SetActive(true);}
		if (GameManager.Instance.iap2xGoldDrop) {goldDropCoverMobile.SetActive(true);}
		if (GameManager.Instance.iap2xRarerHeroes) {rarerHeroesCoverMobile.SetActive(true);}

		// A bundle is covered as soon as either item in it is owned.
		if (GameManager.Instance.iapSkipAds || GameManager.Instance.iap2xAdRewards) {adBundleCoverMobile.SetActive(true);}
		if (GameManager.Instance.iap2xHeroDamage || GameManager.Instance.iap2xGoldDrop) {slayerBundleCoverMobile.SetActive(true);}
		if (GameManager.Instance.iap2xGameSpeed || GameManager.Instance.iap2xRarerHeroes) {progressBundleCoverMobile.SetActive(true);}

		}
		else
		{
		// WebGL
		// Temp game speed
		if (GameManager.Instance.iap2xSpeedTemp > 0)
		{
			// iap2xSpeedTemp holds the remaining seconds. For example, the 14400 set by
			// buyTempSpeed shows as "Active\n4h 0m". Only the hour and minute parts are shown.
			System.TimeSpan span = System.TimeSpan.FromSeconds(GameManager.Instance.iap2xSpeedTemp);
			gameSpeedTempTimerKong.SetActive(true);
			gameSpeedTempTimeText.text = "Active\n" + string.Format("{0:D1}h {1:D1}m", span.Hours, span.Minutes);
		}
		else
		{
			gameSpeedTempTimerKong.SetActive(false);
		
			int cost = getTempCost();
			// The same cost is shown twice, once for each of the two resources it uses.
			gameSpeedTempCostText.text = cost + "\n" + cost;
			// The offer is only usable when both resBps and resGems reach the cost. Otherwise the
			// button is disabled and the cost is greyed out.
			if (GameManager.Instance.resBps >= cost && GameManager.Instance.resGems >= cost)
			{
				gameSpeedTempCostText.color = UIManager.colorGreen;
				gameSpeedTempButton.enabled = true;
			}
			else
			{
				gameSpeedTempCostText.color = UIManager.colorGreyDark;
				gameSpeedTempButton.enabled = false;
			}
		}

		// Permanent Iaps
		if (GameManager.Instance.iap2xGameSpeed)
		{
			gameSpeedCoverKong.SetActive(true);
			gameSpeedTempCoverKong.SetActive(true);
			gameSpeedTempTimerKong.SetActive(false);
			gameSpeedLock.SetActive(false);
		}
		else if (GameManager.Instance.statHighestWave < 25)
		{
			gameSpeedLock.SetActive(true);
		}
		else
		{
			gameSpeedLock.SetActive(false);
		}
		
		if (GameManager.Instance.iap2xHeroDamage) {heroDamageCoverKong.SetActive(true);}
		if (GameManager.Instance.iap2xGoldDrop) {goldDropCoverKong.SetActive(true);}
		if (GameManager.Instance.iap2xRarerHeroes) {rarerHeroesCoverKong.SetActive(true);}

		if (GameManager.Instance.iap2xHeroDamage || GameManager.Instance.iap2xGoldDrop) {slayerBundleCoverKong.SetActive(true);}
		if (GameManager.Instance.iap2xGameSpeed || GameManager.Instance.iap2xRarerHeroes) {progressBundleCoverKong.SetActive(true);}
		}

		// Calculate Resources
		int gold1 = 1, gems1 = 1, orbs1 = 1;
		if (GameManager.Instance.iap2xGameSpeed) { gold1 *= 2; gems1 *= 2;}
		if (GameManager.Instance.iap2xGoldDrop) { gold1 *= 2;}

		if (GameManager.Instance.statHighestWave >= 600) {gold1 *= 2;}
		if (GameManager.Instance.statHighestWave >= 1000) {gold1 *= 2; gems1 *= 2; orbs1 *= 2;}
		if (GameManager.Instance.statHighestWave >= 2500) {gold1 *= 2; gems1 *= 2; orbs1 *= 2;}
		// The top wave step triples gold and gems but only doubles orbs.
		if (GameManager.Instance.statHighestWave >= 3500) {gold1 *= 3; gems1 *= 3; orbs1 *= 2;}

		if (GameManager.Instance.generalTree6 > 0) { gold1 *= 2;}

		resGold1 = 20000 * gold1; resGold2 = 50000 * gold1; resGold3 = 125000 * gold1; resGold4 = 400000 * gold1; resGold5 = 1000000 * gold1;
		resGems1 = 200 * gems1; resGems2 = 500 * gems1; resGems3 = 1250 * gems1; resGems4 = 4000 * gems1; resGems5 = 10000 * gems1;
		resOrbs1 = 200 * orbs1; resOrbs2 = 500 * orbs1; resOrbs3 = 1250 * orbs1; resOrbs4 = 4000 * orbs1; resOrbs5 = 10000 * orbs1;

		// Display Resources
		resGoldMobile1.text = "+" + resGold1.ToString("n0"); resGoldMobile2.text = "+" + resGold2.ToString("n0"); resGoldMobile3.text = "+" + resGold3.ToString("n0"); resGoldMobile4.text = "+" + resGold4.ToString("n0"); resGoldMobile5.text = "+" + resGold5.ToString("n0");
		resGoldKong1.text = "+" + resGold1.ToString("n0"); resGoldKong2.text = "+" + resGold2.ToString("n0"); resGoldKong3.text = "+" + resGold3.ToString("n0"); resGoldKong4.text = "+" + resGold4.ToString("n0"); resGoldKong5.text = "+" + resGold5.ToString("n0");

		// The Bps texts show the gem amounts.
		resBpsMobile1.text = "+" + resGems1.ToString("n0"); resBpsMobile2.text = "+" + resGems2.ToString("n0"); resBpsMobile3.text = "+" + resGems3.ToString("n0"); resBpsMobile4.text = "+" + resGems4.ToString("n0"); resBpsMobile5.text = "+" + resGems5.ToString("n0");
		resBpsKong1.text = "+" + resGems1.ToString("n0"); resBpsKong2.text = "+" + resGems2.ToString("n0"); resBpsKong3.text = "+" + resGems3.ToString("n0"); resBpsKong4.text = "+" + resGems4.ToString("n0"); resBpsKong5.text = "+" + resGems5.ToString("n0");

		resGemsMobile1.text = "+" + resGems1.ToString("n0"); resGemsMobile2.text = "+" + resGems2.ToString("n0"); resGemsMobile3.text = "+" + resGems3.ToString("n0"); resGemsMobile4.text = "+" + resGems4.ToString("n0"); resGemsMobile5.text = "+" + resGems5.ToString("n0");
		resGemsKong1.text = "+" + resGems1.ToString("n0"); resGemsKong2.text = "+" + resGems2.ToString("n0"); resGemsKong3.text = "+" + resGems3.ToString("n0"); resGemsKong4.text = "+" + resGems4.ToString("n0"); resGemsKong5.text = "+" + resGems5.ToString("n0");

		resOrbsMobile1.text = "+" + resOrbs1.ToString("n0"); resOrbsMobile2.text = "+" + resOrbs2.ToString("n0"); resOrbsMobile3.text = "+" + resOrbs3.ToString("n0"); resOrbsMobile4.text = "+" + resOrbs4.ToString("n0"); resOrbsMobile5.text = "+" + resOrbs5.ToString("n0");
		resOrbsKong1.text = "+" + resOrbs1.ToString("n0"); resOrbsKong2.text = "+" + resOrbs2.ToString("n0"); resOrbsKong3.text = "+" + resOrbs3.ToString("n0"); resOrbsKong4.text = "+" + resOrbs4.ToString("n0"); resOrbsKong5.text = "+" + resOrbs5.ToString("n0");
	}

	/// <summary>
	/// Cost steps up with the highest wave reached: 150 below wave 100, 200 from wave 100, 250 from
	/// wave 200 and 300 from wave 300. For example, wave 150 costs 200.
	/// </summary>
	public int getTempCost ()
	{
		if (GameManager.Instance.statHighestWave >= 300) {return 300;}
		if (GameManager.Instance.statHighestWave >= 200) {return 250;}
		if (GameManager.Instance.statHighestWave >= 100) {return 200;}
		
		return 150;
	}

	/// <summary>
	/// This method does not check balances itself. It relies on updatePanel having disabled the
	/// button when either resource is below the cost.
	/// </summary>
	public void buyTempSpeed ()
	{
		int cost = getTempCost();
		GameManager.Instance.resBps -= cost;
		GameManager.Instance.resGems -= cost;
		// Starts a 14400-second (four-hour) timer and sets the speed setting to 2.
		GameManager.Instance.iap2xSpeedTemp = 14400;
		GameManager.Instance.settings2xSpeed = 2f;

		updatePanel();
		UIManager.Instance.updateResourcePanel();
	}

}
