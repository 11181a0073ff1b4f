/*
 * Drives the in-game overlay: the coin and gem counters, the replay, home, rewarded-video and
 * follow panels, and the ad service. Start wires every button to a private handler, loads two
 * sounds and syncs the home button with Main's start screen. Death runs a delayed coroutine that
 * shows the replay panel with last and best scores. That coroutine offers a rewarded video every
 * fifth death and the follow panel every eleventh death. A finished video adds 25 gems to
 * PlayerPrefs. State is shared through static fields on Main and Character, so the order of those
 * flags matters across scene reloads.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.Advertisements;
using UnityEngine.UI;

public class UI : MonoBehaviour {

	public GameObject PlayAgain;
	public GameObject NotEnough;
	public GameObject WatchVideo;
	public GameObject FollowTwitter;
	public GameObject FollowTwitterClose;
	public GameObject WatchVideoClose;
	public GameObject WatchVideoButton;
	public GameObject HomeButton;
	private int plop;
	private int magicalnotification;


	public static UI instance;
	void Awake() {
		instance = this;
	}

	// Use this for initialization
	void Start () {
		if (Advertisement.isSupported) {
			Advertisement.allowPrecache = true;
			Advertisement.Initialize ("YOUR_GAME_ID", false);
		} else {
			Debug.Log("Platform not supported");
		}

		plop = AudioCenter.loadSound("Resources/Audio/Plop1.wav");
		magicalnotification = AudioCenter.loadSound ("Resources/Audio/MagicalNotification.mp3");

		// PlayerPrefs.GetInt yields 0 for a missing key, so a first run shows 0 coins and 0 gems.
		int coins = PlayerPrefs.GetInt ("coins");
		Text coinscount = GameObject.FindWithTag ("CoinCount").GetComponent<Text>();
		coinscount.text = coins.ToString();

		int gems = PlayerPrefs.GetInt ("gems");
		Text gemscount = GameObject.FindWithTag ("GemCount").GetComponent<Text>();
		gemscount.text = gems.ToString();

		PlayAgain.transform.Find ("PlayAgainButton").GetComponent<Button> ().onClick.AddListener(() => {Play();});

		// VIDEO WATCHING ADS
		WatchVideoClose.GetComponent<Button> ().onClick.AddListener(() => {CloseUIWatchVideo ();});

		// FOLLOW TWITTER CLOSE
		FollowTwitterClose.GetComponent<Button> ().onClick.AddListener(() => {CloseUIFollowTwitter ();});

		HomeButton.GetComponent<Button> ().onClick.AddListener(() => {Character.instance.GoHome();});

		WatchVideoButton.GetComponent<Button> ().onClick.AddListener(() => {PlayAdvert();});

		CheckHome ();
		if (Main.Play) {
			Character.instance.FirstJump ();
		}
	}

	private void Play() {
		// Time.timeScale is global and survives LoadLevel, so the reloaded scene runs at this
		// speed.
		Time.timeScale = 7f;

		Character.dead = false;
		// Main.Play is static and survives the reload, so the new scene's Start sees it as true
		// and calls FirstJump.
		Application.LoadLevel (Application.loadedLevel);
		PlayAgain.SetActive (false);
		Main.Play = true;
		CheckHome ();
	}

	private void PlayAdvert() {
		Advertisement.Show ("rewardedVideoZone", new ShowOptions {
			pause = true,
			resultCallback = result => {
				// Only a Finished result pays out; skipped or failed shows grant nothing.
				if (result == ShowResult.Finished) {
					WatchedAdvert ();
				}
			}
		});
	}

	private void WatchedAdvert() {
		int gems = PlayerPrefs.GetInt ("gems");
		// For example, 10 stored gems become 35.
		gems += 25;
		PlayerPrefs.SetInt ("gems", gems);
		WatchVideo.SetActive (false);

		Text gemscount = GameObject.FindWithTag ("GemCount").GetComponent<Text>();
		gemscount.text = gems.ToString();
	}

	private void CloseUIWatchVideo() {
		WatchVideo.SetActive (false);
	}

	private void CloseUIFollowTwitter() {
		FollowTwitter.SetActive (false);
	}

	public void CoinError () {
		NotEnough.SetActive (true);
	}

	public void CheckHome() {
		if (Main.Play) {
			HomeButton.SetActive (true);
			Main.instance.HideUIStart ();
		} else {
			HomeButton.SetActive (false);
			Main.instance.ShowUIStart ();
		}
	}

	public void Death () {
		StartCoroutine (CoroutineDeath ());
	}

	IEnumerator CoroutineDeath() {
		// The flag is read once, when the coroutine starts; clearing it during the waits does not
		// stop the panels.
		if (Character.dead) {
			yield return new WaitForSeconds (2);

			PlayAgain.SetActive (true);
			Main.instance.AddToBest ();

			Text LastScore = PlayAgain.transform.Find ("LastScore").GetComponent<Text>();
			Text BestScore = PlayAgain.transform.Find ("BestScore").GetComponent<Text>();

			LastScore.text = "SCORE: " + Main.instance.CurrentScoreInt.ToString ();
			BestScore.text = "BEST: " + PlayerPrefs.GetInt ("Best").ToString ();


			yield return new WaitForSeconds(0.5f);
			// With DeathCount 10 the video is offered but the follow panel is not; 55 triggers
			// both; 0 satisfies both checks.
			if (Advertisement.isReady ("rewardedVideoZone") == true && Character.DeathCount % 5 == 0) {
				AudioCenter.playSound(magicalnotification);
				WatchVideo.SetActive (true);
			} 

			if(Character.DeathCount % 11 == 0) {
				FollowTwitter.SetActive (true);
			}
		}
	}
}
