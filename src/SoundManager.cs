/*
 * Plays sound effects for the scene through one shared AudioSource, with one public method per
 * clip. Awake stores this component in the static Instance so other code can call, for example,
 * SoundManager.Instance.playCoin(). Each method first checks GameManager.Instance.settingsSounds
 * and returns silently when it is false, so turning sound off needs no change at the call sites.
 * Calls made before this Awake runs find Instance null.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour
{
	/// <summary>
	/// Set only in Awake, so if a second SoundManager wakes up, it replaces the earlier one as
	/// Instance.
	/// </summary>
	public static SoundManager Instance;

	/// <summary>
	/// Every clip plays through this one source, so its volume and other settings apply to all of
	/// them.
	/// </summary>
	public AudioSource audioSource;

	/// <summary>
	/// Each clip pairs with one play method below. An unassigned clip is handed to PlayOneShot as
	/// null.
	/// </summary>
	public AudioClip death, reward, chest, coin, boss, prestige,
		spawn, skill, normalHit, critHit;

	public AudioClip evilLaugh, swordDraw;

	public AudioClip rainOfFire, powerAura, deathAwaits, frenzyAura, freeze,
		powerShot, fireExplosion, seeingStars, goldLust, explosiveShot, pierceShot, bounceShot;

	public AudioClip frost, bleed, confusion, lightning;

	void Awake()
	{
		// Awake runs before any Start, so scripts that call Instance from Start or later find it
		// set.
		Instance = this;
	}

	public void playSwordDraw()
	{
		if (GameManager.Instance.settingsSounds == true)
		{
			// The second argument scales this clip relative to the source volume. For example, at
			// a source volume of 0.5, a scale of 2.0 gives an effective level of 1.0. PlayOneShot
			// also lets clips overlap instead of cutting each other off.
			audioSource.PlayOneShot(swordDraw, 2.0f);
		}
	}

	public void playDeath()
	{
		if (GameManager.Instance.settingsSounds == true)
		{
			audioSource.PlayOneShot(death, 3.0f);
		}
	}

	public void playEvilLaugh()
	{
		if (GameManager.Instance.settingsSounds == true)
		{
			audioSource.PlayOneShot(evilLaugh, 1.0f);
		}
	}

	public void playReward()
	{
		if (GameManager.Instance.settingsSounds == true)
		{
			audioSource.PlayOneShot(reward, 1.0f);
		}
	}

	public void playChest()
	{
		if (GameManager.Instance.settingsSounds == true)
		{
			audioSource.PlayOneShot(chest, 1.0f);
		}
	}

	public void playCoin()
	{
		if (GameManager.Instance.settingsSounds == true)
		{
			audioSource.PlayOneShot(coin, 1.0f);
		}
	}

	public void playBoss()
	{
		if (GameManager.Instance.settingsSounds == true)
		{
			// A scale of 0.5 plays this clip at half the source volume.
			audioSource.PlayOneShot(boss, 0.5f);
		}
	}

	public void playPrestige()
	{
		if (GameManager.Instance.settingsSounds == true)
		{
			audioSource.PlayOneShot(prestige, 1.0f);
		}
	}

	public void playSpawn()
	{
		if (GameManager.Instance.settingsSounds == true)
		{
			// A scale of 0.35 plays this clip at about a third of the source volume.
			audioSource.PlayOneShot(spawn, 0.35f);
		}
	}

	public void playSkill()
	{
		if (GameManager.Instance.settingsSounds == true)
		{
			audioSource.PlayOneShot(skill, 1.0f);
		}
	}
	
	public void playHit()
	{
		if (GameManager.Instance.settingsSounds == true)
		{
			audioSource.PlayOneShot(normalHit, 1.0f);
		}
	}

	public void playCrit()
	{
		if (GameManager.Instance.settingsSounds == true)
		{
			audioSource.PlayOneShot(critHit, 1.0f);
		}
	}

	public void playRainOfFire()
	{
		if (GameManager.Instance.settingsSounds == true)
		{
			audioSource.PlayOneShot(rainOfFire, 1.0f);
		}
	}

	public void playPowerAura()
	{
		if (GameManager.Instance.settingsSounds == true)
		{
			// A scale of 3.0 is one of the loudest here, matched only by playDeath.
			audioSource.PlayOneShot(powerAura, 3.0f);
		}
	}

	public void playDeathAwaits()
	{
		if (GameManager.Instance.settingsSounds == true)
		{
			audioSource.PlayOneShot(deathAwaits, 2.0f);
		}
	}

	public void playFrenzyAura()
	{
		if (GameManager.Instance.settingsSounds == true)
		{
			audioSource.PlayOneShot(frenzyAura, 2.0f);
		}
	}
	
	public void playFreeze()
	{
		if (GameManager.Instance.settingsSounds == true)
		{
			audioSource.PlayOneShot(freeze, 1.5f);
		}
	}

	public void playPowerShot()
	{
		if (GameManager.Instance.settingsSounds == true)
		{
			audioSource.PlayOneShot(powerShot, 1.0f);
		}
	}

	public void playFireExplosion()
	{
		if (GameManager.Instance.settingsSounds == true)
		{
			audioSource.PlayOneShot(fireExplosion, 1.0f);
		}
	}

	public void playSeeingStars()
	{
		if (GameManager.Instance.settingsSounds == true)
		{
			audioSource.PlayOneShot(seeingStars, 1.0f);
		}
	}

	public void playGoldLust()
	{
		if (GameManager.Instance.settingsSounds == true)
		{
			audioSource.PlayOneShot(goldLust, 1.0f);
		}
	}

	public void playExplosiveShot()
	{
		if (GameManager.Instance.settingsSounds == true)
		{
			audioSource.PlayOneShot(explosiveShot, 1.0f);
		}
	}

	public void playPierceShot()
	{
		if (GameManager.Instance.settingsSounds == true)
		{
			audioSource.PlayOneShot(pierceShot, 1.0f);
		}
	}

	public void playBounceShot()
	{
		if (GameManager.Instance.settingsSounds == true)
		{
			// The volume scales differ from clip to clip, so changing a clip asset may mean
			// retuning its number.
			audioSource.PlayOneShot(bounceShot, 0.5f);
		}
	}

	public void playFrost()
	{
		if (GameManager.Instance.settingsSounds == true)
		{
			audioSource.PlayOneShot(frost, 0.75f);
		}
	}

	public void playBleed()
	{
		if (GameManager.Instance.settingsSounds == true)
		{
			audioSource.PlayOneShot(bleed, 0.75f);
		}
	}

	public void playConfusion()
	{
		if (GameManager.Instance.settingsSounds == true)
		{
			audioSource.PlayOneShot(confusion, 1.5f);
		}
	}

	public void playLightning()
	{
		if (GameManager.Instance.settingsSounds == true)
		{
			audioSource.PlayOneShot(lightning, 1.0f);
		}
	}
}
