using UnityEngine;
using UnityEngine.UI;
using ControlFreak2;

/// <summary>
/// Default movement behaviour for the player. It also reacts to mission triggers: pickup, delivery,
/// bombs, time kits, warnings and game over.
/// </summary>
public class MoveBehaviour : GenericBehaviour
{
	private const string flyingPrefs = "flprefs";
	private const string levelToLoadPreferences = "letoloPrefs";

	public GameObject gameplayController;
	public GameObject levelController;
	public GameObject deadBodyGameobject;
	public GameObject deadBodyDestinationPoint;
	public GameObject blackPanel;
	public GameObject BP;
	public GameObject bombTimerGameobject;
	public Image bomberTimerImage;
	public GameObject bombTextdiffused;

	public GameObject mapmarkers;
	Transform deadbody;
	public Text bombDiffusedText;
	float speed;
	private int jumpBool;                   // Animator variable related to jumping.
	private int groundedBool;               // Animator variable related to whether or not the player is on the ground.
	bool run;
	bool jump;
	bool isPickedUp;
	public float walkSpeed = 0.15f;         // Default walk speed.
	public float runSpeed = 1.0f;           // Default run speed.
	public float sprintSpeed = 2.0f;        // Default sprint speed.
	public float speedDampTime = 0.1f;      // Default damp time to change the animations based on current speed.
	public float jumpHeight = 1.0f;         // Default jump height.
	bool pickingComplete;

	// Start is always called after any Awake functions.
	void Start ()
	{
		gameplayController = GameObject.FindGameObjectWithTag ("GameController");
		// Spawns the player on the object tagged "insp". This throws if no such object exists in
		// the scene.
		transform.position = GameObject.FindGameObjectWithTag ("insp").transform.position;
		mapmarkers = GameObject.FindGameObjectWithTag ("mmark");
		levelController = GameObject.FindGameObjectWithTag ("levelcontroller");
		pickingComplete = false;
		// Set up the references.
		jumpBool = Animator.StringToHash("Jump");
		groundedBool = Animator.StringToHash("Grounded");
		anim.SetBool (groundedBool, true);
		// The carrying flag is cleared on every level start. It is set to 1 on pickup and back to
		// 0 on delivery.
		PlayerPrefs.SetInt (flyingPrefs, 0);
		// Subscribe and register this behaviour as the default behaviour.
		behaviourManager.SubscribeBehaviour (this);
		behaviourManager.RegisterDefaultBehaviour (this.behaviourCode);
	}

	// Update is used to set features regardless the active behaviour.
	void Update()
	{
		// Set the run variable from player input.
		run = CF2Input.GetButton ("Run");
		if (CF2Input.GetButtonDown ("Jump"))
		{
			jump= true;
		}
	}
	public override void LocalFixedUpdate()
	{
		// Call the movement manager.
		MovementManagement (behaviourManager.GetH, behaviourManager.GetV, run);
		// Call the jump manager.
		JumpManagement();
	}

	// Handle the jump behaviour.
	void JumpManagement()
	{
		// Clears the jump once the body starts falling, so a later press can start a new jump.
		if(gameObject.GetComponent<Rigidbody> ().velocity.y<0 && anim.GetBool("Jump")==true)
		{
			jump = false;
			anim.SetBool("Jump", false);
		}
		// Jump when pressing the jump button if the player is not jumping yet, and it is on the ground.
		if(jump && !anim.GetBool(jumpBool) && IsGrounded())
		{
			// Set the Jump animator bool to true.
			anim.SetBool(jumpBool, true);
			// Impulse is only applied while moving. A standing jump sets the animator bool but
			// adds no force. Example: jumpHeight 1 and mass 1 give an upward impulse of 10.
			if(speed>0)
			{
				gameObject.GetComponent<Rigidbody> ().AddForce(Vector3.up * jumpHeight 
					* gameObject.GetComponent<Rigidbody> ().mass * 10, ForceMode.Impulse);
			}
		}
	}

	// Deal with the player movement directions and speeds.
	/// <param name="horizontal">Setting horizontal speed.</param>
	/// <param name="vertical">Setting vertical speed.</param>
	/// <param name="running">If set to <c>true</c> running.</param>
	void MovementManagement (float horizontal, float vertical, bool running)
	{
		// If on the ground...
		if(anim.GetBool(groundedBool))
		{
			gameObject.GetComponent<Rigidbody> ().useGravity = true;
		}
		// Call function that deals with player orientation.
		Rotating(horizontal, vertical);

		// Speed priority while moving is sprint, then run, then walk. While carrying, a fixed 0.8
		// is used instead of walkSpeed.
		if(behaviourManager.IsMoving())
		{
			// This is for PC only, gamepads control speed via analog stick.
			if(behaviourManager.isSprinting())
				speed = sprintSpeed;
			else if(running)
				speed = runSpeed;
			else if(isPickedUp==false)
				speed = walkSpeed;
			else
			{ anim.SetBool("PickStand",false);
				speed = 0.8f;
			}
		}
		else if (isPickedUp==true)
		{ speed = 0.65f;
			anim.SetBool("PickStand",true);
		}
		
		else
			speed = 0.0f;


		
		// Set the animator parameter to control what animation is being played.
		anim.SetFloat(speedFloat, speed, speedDampTime, Time.deltaTime);
	}
	void showBlackPanel()
	{
		blackPanel.gameObject.SetActive (true);
		blackPanel.gameObject.GetComponent<Animation> ().Play ("blackscreen");
	}
	void hideBlackPanel()
	{
		blackPanel.gameObject.SetActive (false);
	}
	void OnTriggerEnter(Collider C)
	{
		if(C.gameObject.tag =="missionsp")
		{
			PlayerPrefs.SetInt (flyingPrefs, 1);
			// The carried object is the trigger's parent. The trigger itself is destroyed below so
			// the pickup cannot fire twice.
			deadbody = C.transform.parent;
			levelController.gameObject.GetComponent<levelController> ().showDestination ();

			isPickedUp = true;

			showBlackPanel ();
			GameObject.Destroy (C.gameObject);
			// Attaching waits 1 second, while the black panel is showing.
			this.Invoke ("pickUpDeadBody", 1);

		}
		if(C.gameObject.tag =="missionep")
		{
			PlayerPrefs.SetInt (flyingPrefs, 0);
			gameplayController.gameObject.GetComponent<gameplayController> ().playfootstepsSound ();
			isPickedUp = false;
			// Level 1 shows a different delivery message from the other levels.
			if (PlayerPrefs.GetInt (levelToLoadPreferences) == 1) {
				bombDiffusedText.gameObject.GetComponent<Text> ().text = "包裹送达";

			} else
			{
				bombDiffusedText.gameObject.GetComponent<Text> ().text = "干得漂亮";
			}



			bombDiffusedText.gameObject.SetActive (true);
			this.Invoke ("hideBombDiffusedText", 1);
			showBlackPanel ();
			C.gameObject.SetActive (false);
			mapmarkers.transform.GetChild (0).gameObject.SetActive (false);
			// pickupCompletion destroys the object stored at pickup, so a "missionsp" trigger must
			// have been entered first.
			this.Invoke ("pickupCompletion", 1);

		}
			

		if(C.gameObject.tag =="bomb")
		{
			bombTimerGameobject.gameObject.SetActive (true);
			// Defuse progress restarts from zero on each entry, so leaving the bomb loses
			// progress.
			bomberTimerImage.fillAmount = 0;
		}
		// repBody
		if(C.gameObject.tag =="repBody")
		{
			showBlackPanel ();
			GameObject.Destroy (C.gameObject);
			// The replacement body is enabled 0.1 seconds later through levelController.
			this.Invoke("turnOnDeadBody",0.1f);
		}



		if (C.gameObject.tag == "GameOver") 
		{
			gameplayController.gameObject.GetComponent<gameplayController> ().showLosepanel ();
		}
		if (C.gameObject.tag == "Warning") 
		{
			showBlackPanel ();
			// Warning
			bombDiffusedText.gameObject.GetComponent<Text> ().text = "没时间了，快救人";
			bombDiffusedText.gameObject.SetActive (true);
			this.Invoke ("hideBombDiffusedText", 1);
			this.Invoke ("hideBlackPanel", 1);
		}


		if(C.gameObject.tag =="timekit")
		{
			// Time gain
			bombDiffusedText.gameObject.GetComponent<Text> ().text = "获得时间";
			bombDiffusedText.gameObject.SetActive (true);
			this.Invoke ("hideBombDiffusedText", 1);
			gameplayController.gameObject.GetComponent<gameplayController> ().addingTime ();
			GameObject.Destroy (C.gameObject);
		}

	}
	void turnOnDeadBody()
	{
		levelController.gameObject.GetComponent<levelController> ().turnOnDeadBody ();
	}
	void OnTriggerStay(Collider C)
	{
		if(C.gameObject.tag =="bomb")
		{
			// Once the fill reaches 1, the bomb is removed and the level's bomb count is
			// decremented.
			if (bomberTimerImage.fillAmount >= 1) 
			{
				bombTimerGameobject.gameObject.SetActive (false);
				GameObject.Destroy (C.gameObject);
				levelController.gameObject.GetComponent<levelController> ().updateBombThings ();
				bombDiffusedText.gameObject.GetComponent<Text> ().text = "炸弹已拆除";
				bombDiffusedText.gameObject.SetActive (true);
				this.Invoke ("hideBombDiffusedText", 1);
			} 
			else {
				// Fills at 0.5 per second, so standing beside a bomb for about 2 seconds defuses
				// it.
				bomberTimerImage.fillAmount += Time.deltaTime * 0.5f;
			}
		}
	}
	void OnTriggerExit(Collider C)
	{
		if(C.gameObject.tag =="bomb")
		{
			bombTimerGameobject.gameObject.SetActive (false);
		}
	}
	void hideBombDiffusedText()
	{
		bombDiffusedText.gameObject.SetActive (false);
	}
	void stopPickingAnimation()
	{
		anim.SetBool ("PickStand", true);
		anim.SetBool ("Pick", true);
	}
	void pickUpDeadBody()
	{
		deadbody.transform.parent = deadBodyDestinationPoint.transform;
		deadbody.transform.position = deadBodyDestinationPoint.transform.position;
		deadbody.transform.rotation = deadBodyDestinationPoint.transform.rotation;
		anim.SetBool("PickStand",false);
		hideBlackPanel ();
		// After the first pickup the panel's image is fully transparent, so later black-panel
		// calls show no visible tint from this colour.
		blackPanel.gameObject.GetComponent<Image> ().color = new Color(0,0,0,0);
	}
	void pickupCompletion()
	{
		anim.SetBool("PickStand",false);
		Destroy (deadbody.gameObject);
		levelController.gameObject.GetComponent<levelController> ().updateDeliveryThings ();
		hideBlackPanel ();
		blackPanel.gameObject.GetComponent<Image> ().color = new Color(0,0,0,0);
	}
	/// <param name="horizontal">Horizontal Input</param>
	/// <param name="vertical">Vertical Input</param>
	Vector3 Rotating(float horizontal, float vertical)
	{
		// Get camera forward direction, without vertical component.
		Vector3 forward = behaviourManager.playerCamera.TransformDirection(Vector3.forward);
		// Player is moving on ground, Y component of camera facing is not relevant.
		forward.y = 0.0f;
		forward = forward.normalized;
		// Calculate target direction based on camera forward and direction key.
		Vector3 right = new Vector3(forward.z, 0, -forward.x);
		Vector3 targetDirection;
		targetDirection = forward * vertical + right * horizontal;
		// Skips rotation with no input; LookRotation of a zero vector has no defined direction.
		if(behaviourManager.IsMoving() && targetDirection != Vector3.zero)
		{
			// Create a new target rotation
			Quaternion targetRotation = Quaternion.LookRotation(targetDirection);
			// Lerp current rotation to target rotation
			Quaternion newRotation = Quaternion.Slerp(gameObject.GetComponent<Rigidbody>().rotation, targetRotation, behaviourManager.turnSmoothing * Time.deltaTime);
			// Rotate the character to new rotation.
			gameObject.GetComponent<Rigidbody>().MoveRotation(newRotation);
			behaviourManager.SetLastDirection(targetDirection);


		}
		// If idle, Ignore current camera facing and consider last moving direction.
		if(!(Mathf.Abs(horizontal) > 0.9 || Mathf.Abs(vertical) > 0.9))
		{
			behaviourManager.Repositioning();
		}
		return targetDirection;
	}
}
