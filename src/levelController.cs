/*
 * Tracks a level's mission goals: at start it activates the first delivery or replacement-body
 * object and the first bomb, then counts deliveries and bombs down as other code reports them and
 * fills the shared progress bar with the delivered fraction. Every 2 seconds it checks the
 * delivery and bomb flags and, once both are false, asks gameplayController to show the win panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class levelController : MonoBehaviour {
	private const string levelToLoadPreferences = "letoloPrefs";
	public GameObject gameplayController;
	public GameObject deliveryGameObjects;
	public GameObject bombGameObjects;
	int deliveryGameobjectsCounter;
	int bombGameobjectsCounter;
	public GameObject replacementBodies;
	int repbody;
	public bool deliveryMission;
	public bool bombMission;
	public bool waterMission;
	public Image progressBarImage;
	public int deliveryThings;
	public int BombThings;
	public GameObject destinationPosition;
	// Use this for initialization
	int deliverablethingsforprogress;
	float progress;
	void Start () 
	{
		deliverablethingsforprogress = deliveryThings;
		progressBarImage = GameObject.FindGameObjectWithTag ("Progressbar").gameObject.GetComponent<Image> ();
		gameplayController = GameObject.FindGameObjectWithTag ("GameController");
		InvokeRepeating ("checkingWinningConditions", 2f, 2f);
		// Level 9 keeps its first delivery object hidden until the last bomb is cleared in
		// updateBombThings.
		if(PlayerPrefs.GetInt(levelToLoadPreferences)!=9)
		{
			if(waterMission)
			{
				replacementBodies.gameObject.transform.GetChild (0).gameObject.SetActive (true);
			}
			else
			{
				deliveryGameObjects.gameObject.transform.GetChild (0).gameObject.SetActive (true);
			}
		}
		if(bombMission)
		{
			bombGameObjects.gameObject.transform.GetChild (0).gameObject.SetActive (true);	
		}
	}
	void Update()
	{
	}
	void checkingWinningConditions()
	{
		if(!deliveryMission && !bombMission)
		{
			// Cancelled first so the win panel is shown only once.
			CancelInvoke ("checkingWinningConditions");
			gameplayController.gameObject.GetComponent<gameplayController> ().showWinpanel ();
		}
	}
	public void bombDiffused()
	{
		bombMission = false;
	}
	public void showDestination()
	{
		destinationPosition.SetActive (true);
	}
	public void updateDeliveryThings()
	{
		deliveryThings -= 1;
		if (deliveryThings <= 0) 
		{
			deliveryMission = false;
		}
		else
		{
			if(!waterMission)
			{
		// Non-water missions reactivate whichever object is child 0 for the next delivery.
		deliveryGameObjects.gameObject.transform.GetChild (0).gameObject.SetActive (true);
			}
			else
			{
				replacementBodies.gameObject.transform.GetChild (repbody).gameObject.SetActive (true);
			}
		}
		// Progress is the delivered share of the starting count: with 3 to deliver, the first
		// delivery leaves 2 and fills the bar to 1/3.
		int delivered = deliverablethingsforprogress - deliveryThings;
		progress =(float) delivered / deliverablethingsforprogress;
		progressBarImage.fillAmount = progress;
	}
	public void updateBombThings()
	{
		BombThings -= 1;

		if (BombThings <= 0) 
		{
			bombMission = false;
			if(PlayerPrefs.GetInt(levelToLoadPreferences)==9)
			{
			deliveryGameObjects.gameObject.transform.GetChild (0).gameObject.SetActive (true);
			}
		}
		else
		{
				bombGameObjects.gameObject.transform.GetChild (bombGameobjectsCounter + 1).gameObject.SetActive (true);

		Debug.Log (bombGameObjects.gameObject.transform.GetChild (bombGameobjectsCounter + 1).gameObject.name);
		}
	}
	public void turnOnDeadBody()
	{
		deliveryGameObjects.gameObject.transform.GetChild (0).gameObject.SetActive (true);
	}
}
