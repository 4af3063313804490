/*
 * Runs one level session: it spawns the prefab for the stored level number, counts its timer down
 * into a fill image with a low-time buzzer, and on win or loss shows a panel and updates coins,
 * unlocked levels and an ads counter in PlayerPrefs. Buttons are routed by name to pause, resume,
 * reload, advance or request rewarded videos, handing this object to ADManager as gamePlay. Win or
 * loss sets the shared exit flag to 1, which Revive clears.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using UnityEngine.Events;

public class gameplayController : MonoBehaviour 
{
	private const string soundMusicExitPreference = "somuexprefs";
	private const string levelToLoadPreferences = "letoloPrefs";
	private const string unlockedLevelsPreferences = "unloprefs";
	private const string coinsPreferences = "coinsPrefs";
	private const string rewardedVideoPrefs = "reviprefs";
	private const string soundPreference = "soprefs";
	private const string adsCounterPrefs="adscoprefs";
	public GameObject loadedLevelGameObject;
	public GameObject buttonClickSound;
	public GameObject buzzerSound;
	public GameObject loadingPanel;
	public GameObject winPanelGameobject;
	public GameObject losePanelGameobject;
	public GameObject pausePanelGameobject;
	public GameObject novideoPanelGameobject;
	bool winLoseChecker;
	public GameObject[] levelsPrefabs;
	public Image timerImage;
	public float[] levelTimers;
	public float currentLevelTimer;
	public float timeCalculator;
	public GameObject[] tutorialImages;
	int tutorialindex;
	public GameObject footstepsAudioGameobject;
	private GameObject addsGameObject;

	AsyncOperation async;
	public Image loadimg;
	public Text coinText;
	[Header("ADS")] public Button doubleButton;
	// Use this for initialization
	void Awake () 
	{
		// Stored level numbers start at 1, so level n spawns levelsPrefabs[n-1].
		loadedLevelGameObject = Instantiate (levelsPrefabs [PlayerPrefs.GetInt (levelToLoadPreferences) - 1]);
		if(PlayerPrefs.GetInt(levelToLoadPreferences) == 1)
		{
			this.Invoke ("showTutorial", 2);
		}
	}
	/// <summary>
	/// This method and the next two form an Invoke chain: an image is shown, its Animation plays 4
	/// seconds later, and 1 second after that it is hidden and the next one starts, so each image
	/// takes about 5 seconds until tutorialindex passes the array end.
	/// </summary>
	void showTutorial()
	{
		tutorialImages [tutorialindex].SetActive (true);
		this.Invoke ("playAnimationTutorial", 4);
	}
	void playAnimationTutorial()
	{
		tutorialImages [tutorialindex].gameObject.GetComponent<Animation> ().Play();
		this.Invoke ("playNextTutorial", 1);
	}
	void playNextTutorial()
	{
		tutorialImages [tutorialindex].gameObject.SetActive (false);
				tutorialindex++;

				if (tutorialindex < tutorialImages.Length) 
				{
					showTutorial();
				}
	}
	void Start () 
	{
		PlayerPrefs.SetInt (soundMusicExitPreference, 0);
		addsGameObject=GameObject.Find("ads");
		Time.timeScale = 1.0f;
		if (PlayerPrefs.GetInt (levelToLoadPreferences) == 0)
		{
			PlayerPrefs.SetInt (levelToLoadPreferences, 1);
		}
		// Adding 50 seconds to the given timers
		for (int i = 0; i < levelTimers.Length; i++) 
		{
			// For example a timer of 70 becomes 120, and both the countdown and the fill ratio use
			// the padded value.
			levelTimers [i] = levelTimers [i] + 50;
		}
		currentLevelTimer = levelTimers [PlayerPrefs.GetInt (levelToLoadPreferences) - 1];
		buzzerSound.gameObject.GetComponent<AudioSource> ().mute = true;
		
		doubleButton.onClick.AddListener(GetDouble);

	}	
	void Update ()
	{
		// winLoseChecker is set by either panel to stop the countdown and cleared again by Revive.
		if(!winLoseChecker)
		{
			handlingTimer ();
		}
	}
	void handlingTimer()
	{
		currentLevelTimer -= Time.deltaTime;
		// This is the remaining fraction of the full timer; below 0.15, e.g. under 16.5 of 110
		// seconds, the buzzer unmutes when the sound setting is 0, otherwise it stays muted.
		timeCalculator = currentLevelTimer / levelTimers [PlayerPrefs.GetInt (levelToLoadPreferences) - 1];
		timerImage.fillAmount = timeCalculator;
		if(timeCalculator < 0.15)
		{
			if(PlayerPrefs.GetInt(soundPreference)==0)
			{
			buzzerSound.gameObject.GetComponent<AudioSource> ().mute = false;
			}
		}
		else
		{
			buzzerSound.gameObject.GetComponent<AudioSource> ().mute = true;
		}
		if (timeCalculator <= 0) 
		{
			showLosepanel ();
		}
	}
	public void addingTime()
	{
		// Adds a fifth of the full level time, capped at the full time: with 110 seconds, 22 are
		// added, so 100 remaining becomes 110, not 122.
		float addedTime = levelTimers [PlayerPrefs.GetInt (levelToLoadPreferences) - 1] / 5;
		currentLevelTimer += addedTime;
		if (currentLevelTimer > levelTimers [PlayerPrefs.GetInt (levelToLoadPreferences) - 1]) 
		{
			currentLevelTimer = levelTimers [PlayerPrefs.GetInt (levelToLoadPreferences) - 1];
		}
	}
	public void gamePlayButtonClicks(Button B)
	{
		buttonClickSound.gameObject.GetComponent<AudioSource> ().Play ();
		// Actions are picked by the clicked Button's GameObject name, so a name with no case falls
		// to default and does nothing.
		switch (B.name)
		{
		case "home":
			loadingPanel.SetActive(true);
			Time.timeScale = 1.0f;
			StartCoroutine(LevelCoroutine("mainmenu"));
			break;
		case "replay":
			loadingPanel.SetActive(true);
			Time.timeScale = 1.0f;
			SceneManager.LoadScene (SceneManager.GetActiveScene().name);
			break;
		case "pause":
			// A time scale of 0 makes Time.deltaTime 0, which also freezes the countdown until
			// resume.
			Time.timeScale = 0;
			pausePanelGameobject.SetActive (true);
			ADManager.Instance.Instl();
			break;
			
			case "resume":
			Time.timeScale = 1.0f;
			pausePanelGameobject.SetActive (false);
			break;
		case "revive":
			PlayerPrefs.SetInt (rewardedVideoPrefs, 1);
			playUnityRewardedVideo();
			break;
			
			case "closenovideo":
			novideoPanelGameobject.SetActive (false);
			break;
		case "next":
			loadingPanel.SetActive(true);
			Time.timeScale = 1.0f;
			// Levels below 10 advance by one; 10 or above wraps back to 1.
			if(PlayerPrefs.GetInt(levelToLoadPreferences)<10)
			{
			PlayerPrefs.SetInt (levelToLoadPreferences, PlayerPrefs.GetInt (levelToLoadPreferences) + 1);
			}
			else
			{PlayerPrefs.SetInt (levelToLoadPreferences, 1);
			}
			StartCoroutine (LevelCoroutine ("Demo"));
			break;
		default:
			break;
		}
	}
	public void playvictorysound()
	{
		if(PlayerPrefs.GetInt(soundPreference)==0)
		{
			gameObject.GetComponent<AudioSource> ().Play ();
		}
	}
	public void playfootstepsSound()
	{
		footstepsAudioGameobject.gameObject.GetComponent<AudioSource> ().Play ();
	}
	public void showWinpanel()
	{
		playvictorysound ();
		winLoseChecker = true;
		PlayerPrefs.SetInt (soundMusicExitPreference, 1);
		// The ads counter cycles 0, 1, 2, then back to 0.
		if(PlayerPrefs.GetInt(adsCounterPrefs)>1)
		{
		PlayerPrefs.SetInt (adsCounterPrefs, 0);
		}
		else
		{
		PlayerPrefs.SetInt (adsCounterPrefs, (PlayerPrefs.GetInt (adsCounterPrefs)+1));
		}
		Debug.Log ("gamewin");
		ADManager.Instance.Instl();
		// Unlocks the next level only when the level just won is the highest unlocked one and that
		// is below 10: with 3 unlocked and level 3 won, unlocked becomes 4 and Level4Unlocked is
		// set.
		if (PlayerPrefs.GetInt (unlockedLevelsPreferences) == PlayerPrefs.GetInt (levelToLoadPreferences) && PlayerPrefs.GetInt (unlockedLevelsPreferences) < 10) 
		{
			PlayerPrefs.SetInt (unlockedLevelsPreferences, PlayerPrefs.GetInt (unlockedLevelsPreferences) + 1);
			PlayerPrefs.SetInt ("Level" + PlayerPrefs.GetInt (unlockedLevelsPreferences) + "Unlocked", 1);
		}
		PlayerPrefs.SetInt (coinsPreferences, PlayerPrefs.GetInt (coinsPreferences) + 100);
		winPanelGameobject.SetActive (true);
	}
	public void showLosepanel()
	{
		PlayerPrefs.SetInt (soundMusicExitPreference, 1);
		winLoseChecker = true;
		if(PlayerPrefs.GetInt(adsCounterPrefs)>1)
		{
		PlayerPrefs.SetInt (adsCounterPrefs, 0);
		}
		else
		{
		PlayerPrefs.SetInt (adsCounterPrefs, (PlayerPrefs.GetInt (adsCounterPrefs)+1));
		}
		ADManager.Instance.Instl();
		losePanelGameobject.SetActive (true);
	}
	public void playUnityRewardedVideo()
	{
		ADManager.Instance.gamePlay = this;
		ADManager.Instance.LoadVideoAds(RewardType.Revive);
	}

	private IEnumerator LevelCoroutine(string levelToLoad){
		async = SceneManager.LoadSceneAsync (levelToLoad);
		async.allowSceneActivation = true;
		float perc=0.01f;
		while (!async.isDone) {
			yield return null;
			// The bar eases toward full by 15% of the remaining gap each frame, 0.01 then about
			// 0.16, and does not read the load's real progress.
			perc = Mathf.Lerp (perc,1,0.15f);
			loadimg.fillAmount = perc;
		}
	}

	public void Revive(){
		Debug.Log ("The ad was successfully shown.");
		PlayerPrefs.SetInt (soundMusicExitPreference, 0);
		winLoseChecker = false;
		losePanelGameobject.SetActive (false);
		Time.timeScale = 1;
		// Restores the full padded timer so the countdown restarts from the top.
		currentLevelTimer = levelTimers [PlayerPrefs.GetInt (levelToLoadPreferences) - 1];
	}

	public void GetDouble(){
		ADManager.Instance.gamePlay = this;
		ADManager.Instance.LoadVideoAds(RewardType.DoubleCoin);
	}

	public void DoubleReward(){
		doubleButton.enabled = false;
		// Doubles the shown coin text, which must parse as an integer, and stores another 100
		// coins to match the 100 granted on win.
		coinText.text = (int.Parse(coinText.text) * 2).ToString();
		PlayerPrefs.SetInt(coinsPreferences, PlayerPrefs.GetInt(coinsPreferences) + 100);
	}

}
