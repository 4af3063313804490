/*
 * Mutes this object's AudioSource at start when the music pref is 1 and resets an exit flag to 0.
 * After that, each physics step mutes it again if the flag reads 1.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class soundmusicManager : MonoBehaviour {

    const string soundMusicExitPreference = "somuexprefs";
    const string musicPreference = "muprefs";
    const string soundPreference = "soprefs";

    // Use this for initialization
    void Start()
    {
        PlayerPrefs.SetInt(soundMusicExitPreference, 0);
        if (PlayerPrefs.GetInt(musicPreference) == 1)
        {
            gameObject.GetComponent<AudioSource>().mute = true;
        }
        else
        {
            gameObject.GetComponent<AudioSource>().mute = false;
        }
    }
	   
    void FixedUpdate()
    {
        // This only mutes; nothing here unmutes the source until Start runs again.
        if (PlayerPrefs.GetInt(soundMusicExitPreference) == 1)
        {
            gameObject.GetComponent<AudioSource>().mute = true;
        }
    }

    // Update is called once per frame
	void Update () {

      
	}

}
