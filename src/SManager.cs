/*
 * Mutes this object's AudioSource at start when the stored sound setting is 1, and mutes it later
 * whenever the shared exit flag becomes 1.
 */
using UnityEngine;

public class SManager : MonoBehaviour {
	private const string soundMusicExitPreference = "somuexprefs";
	private const string musicPreference = "muprefs";
	private const string soundPreference = "soprefs";
	// Use this for initialization
	void Start () 
	{
		// Cleared first so a flag left at 1 does not mute at once.
		PlayerPrefs.SetInt (soundMusicExitPreference, 0);
		if(PlayerPrefs.GetInt(soundPreference) == 1)
		{
			gameObject.GetComponent<AudioSource> ().mute = true;
		}
		else
	{
			gameObject.GetComponent<AudioSource> ().mute = false;
		}
	}
	void FixedUpdate()
	{
		if (PlayerPrefs.GetInt (soundMusicExitPreference) == 1) {
			gameObject.GetComponent<AudioSource> ().mute = true;
		}
	}
	// Update is called once per frame
	void Update () {
	
	}
}
