/*
 * Drives the main menu scene. In Start it restores sound, music, coin and level-unlock state from
 * PlayerPrefs, then shows the animated buttons one at a time on a repeating timer. Every UI button
 * goes through mainMenuButtonClick, which picks its action from the button's GameObject name. A
 * level is chosen by raycasting taps against 3D level objects whose collider names are level
 * numbers, and it is played through an async load of the Demo scene. Locked levels are unlocked by
 * a rewarded video: the ad manager is given this instance and then calls AdsUnlock, which unlocks
 * the level number kept in unlockLevel.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using com.apptutti.ad;
using UnityEngine.SceneManagement;

public class mainmenuUI : MonoBehaviour {

    /// <summary>
    /// soundmusicManager reads the same music key, so these strings must match across both classes.
    /// </summary>
    const string levelToLoadPreferences = "letoloPrefs";
    const string unlockedLevelsPreferences = "unloprefs";
    const string coinsPreferences = "coinsPrefs";
    const string musicPreference = "muprefs";
    const string soundPreference = "soprefs";

    public GameObject addsGameObject;
    /// <summary>
    /// Static, so its value lasts across reloads of this scene; Start changes it from 0 to 10 on
    /// the first load.
    /// </summary>
    public static int i = 0;
    public GameObject buttonClickSound;
    public GameObject mainMenuPanel,
                      settingsPanel,
                      levelSelectionPanel,
                      touchSwipePanel,
                      exitPanel,loadingPanel;
    /// <summary>
    /// In the toggle pairs, element 0 is shown while the matching pref is 0 (audio on) and element
    /// 1 while it is 1 (muted). In levelsgameObjects, index i is level i+1.
    /// </summary>
    public GameObject[] soundButtons, musicButtons, levelsgameObjects;
    public Text[] coinsText;

    public GameObject[] animatButtons;
    public Text selectedLevel;
    AsyncOperation async;
    public Image loadimg;

    /// <summary>
    /// Defaults to level 1, which Start makes sure is unlocked.
    /// </summary>
    private int selectedLevelNumber = 1;
    public GameObject GameObjectbackgroundAudioGameobject;
    Vector2 startingTouchPosition, movingTouchPosition, endingTouchPosition;
    float distance;

    /// <summary>
    /// Index of the next animatButtons entry that displayButtons will activate.
    /// </summary>
    private int shownButtons;
    /// <summary>
    /// Level number waiting for a rewarded-video unlock; AdsUnlock reads it.
    /// </summary>
    int unlockLevel;
    /// <summary>
    /// Static, so they last while the app runs. isShow limits the Start interstitial to the first
    /// menu load, and levelShow counts Play presses toward every third interstitial.
    /// </summary>
    static bool isShow = false;
    static int levelShow = 0;
    void Start()
    {
        addsGameObject = GameObject.Find("ads");
        soundFuncStart();
        Time.timeScale = 1;

        // A missing key reads as 0, so this runs only when no unlocked count is stored yet. It
        // stores a count of one and marks Level1 unlocked.
        if (PlayerPrefs.GetInt(unlockedLevelsPreferences) == 0)
        {
            PlayerPrefs.SetInt(unlockedLevelsPreferences, 1);
            PlayerPrefs.SetInt("Level" + 1 + "Unlocked", 1);
        }

        selectedLevel.text = "关卡 "+selectedLevelNumber;

        levelsUnlockingSystem();
        foreach (Text coinText in coinsText)
        {
            coinText.text = PlayerPrefs.GetInt(coinsPreferences).ToString();
        }

        if (i == 0)
        {
            i = 10;
        }
     
        // Starts after 0.5 s and activates one more button every 0.2 s. With 5 buttons the last
        // appears at 1.3 s, and the call at 1.5 s cancels the repeat.
        InvokeRepeating("displayButtons", 0.5f, 0.2f);

        if (!isShow)
        {
            ADManager.Instance.Instl();
            isShow = true;
        }

    }

    void soundFuncStart()
    {
        // Pref 0 means unmuted, which is also what a missing key reads as.
        if (PlayerPrefs.GetInt(soundPreference) == 0)
        {
            soundButtons[0].SetActive(true);
            soundButtons[1].SetActive(false);
        }
        else
        {
            soundButtons[0].SetActive(false);
            soundButtons[1].SetActive(true);
        }

        if (PlayerPrefs.GetInt(musicPreference) == 0)
        {
            musicButtons[0].SetActive(true);
            musicButtons[1].SetActive(false);
            GameObjectbackgroundAudioGameobject.gameObject.GetComponent<AudioSource>().mute = false;
        }
        else
        {
            musicButtons[0].SetActive(false);
            musicButtons[1].SetActive(true);
            GameObjectbackgroundAudioGameobject.gameObject.GetComponent<AudioSource>().mute = true;
        }
    }
    //--   display buttons
    void displayButtons()
    {
        if (shownButtons < animatButtons.Length)
        {
            animatButtons[shownButtons].SetActive(true);
            shownButtons++;
        }
        else
        {
            CancelInvoke("displayButtons");
        }
    }

    // Update is called once per frame
    void Update()
    {
        // Polls every frame for taps on level objects, whichever panel is active.
        getLevelButtonClick();
        //===back button quit//
        if (Input.GetKeyDown(KeyCode.Escape) && mainMenuPanel.activeInHierarchy)
        {
            // The ad manager gets this instance before the exit call, the same as on the exit
            // button path.
            ADManager.Instance.mainMenu = this;
            APPTUTTiAds.getInstance().exit();
        }


    }

    /// <summary>
    /// Each case string must match a button's GameObject name in the scene exactly. An unknown name
    /// only plays the click sound.
    /// </summary>
    public void mainMenuButtonClick(Button B)//===buttons from pannel 1
    {
        buttonClickSound.gameObject.GetComponent<AudioSource>().Play();
        switch (B.name)
        {

            case "play":
                B.gameObject.GetComponent<Animation>().Play();
                mainMenuPanel.SetActive(false);
                levelSelectionPanel.SetActive(true);
                touchSwipePanel.SetActive(true);
                // Every third Play press shows an interstitial and resets the counter. The count
                // survives scene reloads because it is static.
                levelShow++;
                if (levelShow == 3)
                {
                    ADManager.Instance.Instl();
                    levelShow = 0;
                }

                break;

            //---settings
            case "settings":
                B.gameObject.GetComponent<Animation>().Play();
                settingsPanel.SetActive(true);
              
                break;
            case "closesettings":
                settingsPanel.SetActive(false);
                break;

            //---exit
            case "exit":
                ADManager.Instance.mainMenu = this;
                APPTUTTiAds.getInstance().exit();
                break;

            //---rate us
            case "rateus":
                Application.OpenURL("itms-apps://itunes.apple.com/app/idYOUR_APP_ID");
                break;

            //---more games
            case "more":
                B.gameObject.GetComponent<Animation>().Play();
                Application.OpenURL("https://itunes.apple.com/us/developer/example-studio/idYOUR_DEVELOPER_ID");
                break;
            case "exityes":
                Application.Quit();
                break;
            case "exitno":
                exitPanel.SetActive(false);
                break;
            //---level buttons   
            case "levelback":
                touchSwipePanel.SetActive(false);
                mainMenuPanel.SetActive(true);
                levelSelectionPanel.SetActive(false);
                break;
            //---level playing system
            case "levelplay":
                // A level with no Unlocked key counts as locked. A rewarded video is requested,
                // and the level number is saved so AdsUnlock can unlock that level afterwards.
                if (PlayerPrefs.GetInt("Level" + selectedLevelNumber + "Unlocked", 0) == 0)
                {
                    ADManager.Instance.mainMenu = this;
                    ADManager.Instance.LoadVideoAds(RewardType.UnlockLevel);
                    unlockLevel = selectedLevelNumber;
                }
                else
                {
                    // Every level is played in the same Demo scene; only the stored level number
                    // differs.
                    PlayerPrefs.SetInt(levelToLoadPreferences, selectedLevelNumber);

                    loadingPanel.SetActive(true);
                    StartCoroutine(LevelCoroutine("Demo"));
                }
                break;

            //--- sound and music
            case "soundon":
                soundButtons[0].SetActive(false);
                soundButtons[1].SetActive(true);
                // Pref 1 stores the muted state, and only the click-sound source is muted here.
                PlayerPrefs.SetInt(soundPreference, 1);
                 buttonClickSound.gameObject.GetComponent<AudioSource>().mute = true;
                break;
            case "soundoff":
                soundButtons[0].SetActive(true);
                soundButtons[1].SetActive(false);
                PlayerPrefs.SetInt(soundPreference, 0);
                buttonClickSound.gameObject.GetComponent<AudioSource>().mute = false;
                break;
            case "musicon":
                musicButtons[0].SetActive(false);
                musicButtons[1].SetActive(true);
                PlayerPrefs.SetInt(musicPreference, 1);
                GameObjectbackgroundAudioGameobject.gameObject.GetComponent<AudioSource>().mute = true;
                break;
            case "musicoff":
                musicButtons[0].SetActive(true);
                musicButtons[1].SetActive(false);
                PlayerPrefs.SetInt(musicPreference, 0);
                GameObjectbackgroundAudioGameobject.gameObject.GetComponent<AudioSource>().mute = false;
                break;
        }
    }

    /// <summary>
    /// Unlocks the first N level objects, where N is the stored unlocked count capped at the array
    /// length. Each one gets its collider enabled, its Text shown and its lock hidden. The object
    /// just after the last unlocked one also gets its collider enabled but keeps its lock, so it
    /// can be tapped and offered for an ad unlock. For example, a count of 2 with 5 levels unlocks
    /// indices 0 and 1, and index 2 becomes tappable but stays locked.
    /// </summary>
    public void levelsUnlockingSystem()
    {
        for (int i = 0; i < PlayerPrefs.GetInt(unlockedLevelsPreferences) && i < levelsgameObjects.Length; i++)
        {
            levelsgameObjects[i].gameObject.GetComponent<BoxCollider>().enabled = true;
            levelsgameObjects[i].gameObject.transform.Find("Text").gameObject.SetActive(true);
            levelsgameObjects[i].gameObject.transform.Find("lock").gameObject.SetActive(false);

            if (i == PlayerPrefs.GetInt(unlockedLevelsPreferences) - 1 && i + 1 < levelsgameObjects.Length)
            {
                levelsgameObjects[i + 1].gameObject.GetComponent<BoxCollider>().enabled = true;
            }
        }
    }

    //----------------- in game purchase button

    public void storePanelButtonClick(Button B)//===purchase pannel buttons
    {
        switch (B.name)
        {
        }
    }

    /// <summary>
    /// Moves the fill bar 15% of the remaining gap toward 1 each frame, so 0.01 becomes 0.1585
    /// after one frame. The bar follows the number of frames, not async.progress.
    /// </summary>
    IEnumerator LevelCoroutine(string levelToLoad)//level loading system
    {
        async = SceneManager.LoadSceneAsync(levelToLoad);
        // The scene switches in as soon as loading finishes.
        async.allowSceneActivation = true;
        float perc = 0.01f;

        while (!async.isDone)
        {
            yield return null;
            perc = Mathf.Lerp(perc, 1f, 0.15f);
            loadimg.fillAmount = perc;
        }
    }

    /// <summary>
    /// Raycasts from the main camera on mouse-down or tap and reads the hit collider's name as the
    /// level number. Every collider this ray can reach must be named with an integer, or
    /// Convert.ToInt32 throws.
    /// </summary>
    void getLevelButtonClick()
    {
        if (Input.GetMouseButtonDown(0))
        {
            RaycastHit hit;
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            if (Physics.Raycast(ray, out hit))
            {
                if (hit.collider != null)
                {
                    selectedLevelNumber = System.Convert.ToInt32(hit.collider.name);
                    hit.collider.gameObject.transform.GetComponent<Animation>().Play();
                
                    selectedLevel.text = "关卡 " + selectedLevelNumber;
                    // The selection is saved right away even if the level is locked; the levelplay
                    // case checks the lock.
                    PlayerPrefs.SetInt(levelToLoadPreferences, selectedLevelNumber);
                }
            }
        }
    }


    /// <summary>
    /// Called after a rewarded video. It raises the unlocked count by one, marks the remembered
    /// level unlocked and refreshes the level objects. The count goes up by one whichever level was
    /// unlocked.
    /// </summary>
    public void AdsUnlock()
    {
        PlayerPrefs.SetInt(unlockedLevelsPreferences, PlayerPrefs.GetInt(unlockedLevelsPreferences) + 1);
        PlayerPrefs.SetInt("Level" + unlockLevel + "Unlocked", 1);
        levelsUnlockingSystem();
    }
}
