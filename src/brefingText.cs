/*
 * Types the current level's briefing string into a UI Text one character every 0.05 seconds, then
 * mutes the typing sound and destroys its own GameObject after the last character.
 */
using UnityEngine;
using UnityEngine.UI;

public class brefingText : MonoBehaviour {
	private const string levelToLoadPreferences = "letoloPrefs";
	public string[] MissionStatements;
	private string brefingtext;
	public Text brefingTextGameObject;
	private string typedText;
	private int i;
	public GameObject typingsound;
	// Use this for initialization
	void Start () {
		// Level numbers start at 1, so level 1 reads element 0.
		brefingtext = MissionStatements [PlayerPrefs.GetInt (levelToLoadPreferences) - 1];
		InvokeRepeating ("getBrefingStringText", 0.05f, 0.05f);
	}
	void Update()
	{
	}
	public void stopTypingSound()
	{
		typingsound.gameObject.GetComponent<AudioSource> ().mute = true;
	}
	public void getBrefingStringText () 
	{
		if (i < brefingtext.Length)
		{
			typedText += brefingtext [i];
			i++;
			brefingTextGameObject.text = typedText;
		}
		else
		{
			typingsound.gameObject.GetComponent<AudioSource> ().mute = true;
			Destroy (this.gameObject);
		}
	}
}
