/*
 * Plays a scripted intro and then loads GameScene. Update adds frame time to a timer and fires
 * each step once, at the first frame the timer passes that step's threshold. A private bool guards
 * each step so it fires only once. The skip button stops the sequence and starts the same
 * asynchronous load straight away. The loading panel's slider follows the load progress.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class IntroSceneManager : MonoBehaviour
{
	public GameObject enemyMap, heroesMap;
	public Image fadeBg;
	public GameObject skipButton, muteButton;
	public AudioSource audioSource;
	public Image soundButtonImage;
	public Sprite soundOnSprite;
	public Sprite soundOffSprite;
	public GameObject loadingPanel;
	public Slider loadingSlider;
	public Text loadingText;

	public Animator cameraAnimator, fadeBg1Animator, doorsAnimator, text1Animator, text2Animator, text3Animator, text4Animator, textBg1Animator, textBg2Animator, textBg3Animator, textBg4Animator, druidAnimator, skymageAnimator, gladiatorAnimator, militiaAnimator;

	/// <summary>
	/// Seconds since the intro began; every step in Update is timed from this value.
	/// </summary>
	private float timer;

	private bool cameraEnemies, cameraHeroes;

	/// <summary>
	/// One-shot guards: each one is set at the moment its step fires, so later frames skip that
	/// step.
	/// </summary>
	private bool fadeOutBg1, fadeInBg2, fadeOutBg2, fadeInBg3, fadeOutBg3;

	private bool loadedHeroesMap, openedDoors;

	private bool showedText1, showedText2, showedText3, showedText4;
	private bool hidText1, hidText2, hidText3, hidText4;

	private bool didDruid1Anim, didSkymage1Anim, didGladiator1Anim, didGladiator2Anim, didMilitia1Anim, didMilitia2Anim;

	/// <summary>
	/// clickedSkipButton sets loadedScene as well as skipIntro, so the load at 47 seconds can never
	/// start a second load coroutine.
	/// </summary>
	private bool showLoadScreen, loadedScene, skipIntro;

	/// <summary>
	/// Mute state. Muting sets the volume to 0 and does not stop playback.
	/// </summary>
	private bool soundStatus = true;

	public void clickedSkipButton ()
	{
		skipIntro = true;
		loadedScene = true;
		skipButton.SetActive(false);
		muteButton.SetActive(false);
		fadeBg.gameObject.SetActive(false);
		loadingPanel.SetActive(true);
		StartCoroutine(AsynchronousLoad("GameScene"));
	}

	public void clickedSoundButton ()
	{
		if (soundStatus) {
			soundStatus = false;
			soundButtonImage.sprite = soundOffSprite;
			audioSource.volume = 0f;
		}
		else {
			soundStatus = true;
			soundButtonImage.sprite = soundOnSprite;
			audioSource.volume = 1f;
		}
	}

	void Update()
	{
		if (skipIntro) {return;}

		// Steps fire late by up to one frame, because a step fires only once the timer has passed
		// its threshold.
		timer += Time.deltaTime;

		// The first fade and the first camera move fire on the first frame, with no wait.
		if(!fadeOutBg1) {
			fadeOutBg1 = true;
			fadeBg1Animator.Play("Fade Out");
		}

		if (!cameraEnemies) {
			cameraEnemies = true;
			cameraAnimator.Play("Enemies");
		}

		// 1 Show Text 1
		if (timer >= 1f && !showedText1) {
			showedText1 = true;

			text1Animator.Play("Fade In");
			textBg1Animator.Play("Fade In");

			if (!audioSource.isPlaying) {
				audioSource.Play();
			}

			// Music starts at 1 second. Full volume is restored only if the player has not muted.
			if (soundStatus) {
				audioSource.volume = 1f;
			}
		}

		// 9 Hide Text 1
		if (timer >= 9f && !hidText1) {
			hidText1 = true;

			text1Animator.Play("Fade Out");
			textBg1Animator.Play("Fade Out");
		}

		// 10.5 Open Doors
		if (timer >= 10.5f && !openedDoors) {
			openedDoors = true;

			doorsAnimator.Play("Intro Doors");
		}

		// 13 Show Text 2
		if (timer >= 13f && !showedText2) {
			showedText2 = true;

			text2Animator.Play("Fade In");
			textBg2Animator.Play("Fade In");
		}

		// 20 Hide Text 2
		if (timer >= 20f && !hidText2) {
			hidText2 = true;

			text2Animator.Play("Fade Out");
			textBg2Animator.Play("Fade Out");
		}

		// 21 Start Fade Bg
		if (timer >= 21f && !fadeInBg2) {
			fadeInBg2 = true;

			fadeBg1Animator.Play("Fade In");
		}

		// 24 Switch Map
		if (timer >= 24f && !loadedHeroesMap) {
			loadedHeroesMap = true;

			enemyMap.SetActive(false);
			heroesMap.SetActive(true);
		}

		// 24 End Fade Bg
		if (timer >= 24f && !fadeOutBg2) {
			fadeOutBg2 = true;

			fadeBg1Animator.Play("Fade Out");
		}

		// 24 Move Camera
		if (timer >= 24f && !cameraHeroes) {
			cameraHeroes = true;

			cameraAnimator.Play("Heroes");
		}

		// 26 Show Text 3
		if (timer >= 26f && !showedText3) {
			showedText3 = true;

			text3Animator.Play("Fade In");
			textBg3Animator.Play("Fade In");
		}

		// 29 Militia Talking
		if (timer >= 29f && !didMilitia1Anim) {
			didMilitia1Anim = true;

			militiaAnimator.Play("Talking");
		}

		// 30 Druid Talking
		if (timer >= 30f && !didDruid1Anim) {
			didDruid1Anim = true;

			druidAnimator.Play("Talking");
		}

		// 32 Hide Text 3
		if (timer >= 32f && !hidText3) {
			hidText3 = true;

			text3Animator.Play("Fade Out");
			textBg3Animator.Play("Fade Out");
		}

		// 32 Glatiator Attack
		if (timer >= 32f && !didGladiator1Anim) {
			didGladiator1Anim = true;

			gladiatorAnimator.Play("Attack");
		}

		// 34 Skymage Shoot
		if (timer >= 34f && !didSkymage1Anim) {
			didSkymage1Anim = true;

			skymageAnimator.Play("Spell");
		}

		// 35 Show Text 4
		if (timer >= 35f && !showedText4) {
			showedText4 = true;

			text4Animator.Play("Fade In");
			textBg4Animator.Play("Fade In");
		}

		// 37 Glatiator Victory
		if (timer >= 37f && !didGladiator2Anim) {
			didGladiator2Anim = true;

			gladiatorAnimator.Play("Victory");
		}

		// 40 Militia Attack
		if (timer >= 40f && !didMilitia2Anim) {
			didMilitia2Anim = true;

			militiaAnimator.Play("Attack");
		}

		// 41 Hide Text 4
		if (timer >= 41f && !hidText4) {
			hidText4 = true;

			text4Animator.Play("Fade Out");
			textBg4Animator.Play("Fade Out");
		}

		// Setup Load Scene
		if (timer >= 42f && !fadeInBg3) {
			fadeInBg3 = true;

			// The fade image is tinted white before the final fade-in into the loading screen.
			fadeBg.color = Color.white;

			fadeBg1Animator.Play("Fade In");
		}

		if (skipIntro) {return;}

		// 45 Show load Screen
		if (timer >= 45f && !showLoadScreen) {
			showLoadScreen = true;

			skipButton.SetActive(false);
			muteButton.SetActive(false);
			loadingPanel.SetActive(true);
		}

		// 45 End Fade Bg
		if (timer >= 45f && !fadeOutBg3) {
			fadeOutBg3 = true;

			fadeBg1Animator.Play("Fade Out");
		}

		if (skipIntro) {return;}

		// 47 Load Scene
		if (timer >= 47f && !loadedScene) {
			loadedScene = true;

			StartCoroutine(AsynchronousLoad("GameScene"));
		}
	}

	IEnumerator AsynchronousLoad(string scene)
	{
		// Waits one frame so the loading panel, activated just before, is drawn before the load
		// begins.
		yield return null;

		AsyncOperation ao = SceneManager.LoadSceneAsync(scene);
		// With activation held back, Unity's load progress stops at 0.9. Dividing by 0.9 maps that
		// to a full slider: a progress of 0.45 shows as 0.5.
		ao.allowSceneActivation = false;

		while (! ao.isDone) {
			float progress = Mathf.Clamp01(ao.progress / 0.9f);
			loadingSlider.value = progress;
			if (ao.progress == 0.9f) {
				loadingSlider.value = 1f;
				loadingText.text = "Starting Scene ...";
				// Allowing activation lets the load finish, and isDone then ends the loop.
				ao.allowSceneActivation = true;
			}
			yield return null;
		}
	}

}
