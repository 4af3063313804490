using UnityEngine;

/// <summary>
/// Base of the player's behaviours: the animator, the behaviour manager and this behaviour's code.
/// </summary>
public abstract class GenericBehaviour : MonoBehaviour
{
	protected Animator anim;
	protected int speedFloat;
	protected BasicBehaviour behaviourManager;
	protected int behaviourCode;

	void Awake()
	{
		anim = GetComponent<Animator>();
		behaviourManager = GetComponent<BasicBehaviour>();
		speedFloat = Animator.StringToHash("Speed");
		behaviourCode = this.GetType().GetHashCode();
	}

	// Runs each physics step while this is the active behaviour.
	public virtual void LocalFixedUpdate()
	{
	}

	public int GetBehaviourCode()
	{
		return behaviourCode;
	}

	// A short ray down from just above the feet finds the ground.
	protected bool IsGrounded()
	{
		RaycastHit hit;
		return Physics.Raycast(new Ray(transform.position + Vector3.up * 0.1f, Vector3.down), out hit, 0.2f);
	}
}
