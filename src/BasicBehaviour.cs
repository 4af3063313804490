using System.Collections.Generic;
using UnityEngine;
using ControlFreak2;

/// <summary>
/// The player's behaviour manager: reads the input and runs the default behaviour each physics step.
/// </summary>
public class BasicBehaviour : MonoBehaviour
{
	public Transform playerCamera;
	public float turnSmoothing = 3.0f;      // Speed of turning toward the input direction.
	private float h;
	private float v;
	private Vector3 lastDirection;
	private List<GenericBehaviour> behaviours = new List<GenericBehaviour>();
	private int defaultBehaviour;
	private Rigidbody rBody;

	public float GetH { get { return h; } }
	public float GetV { get { return v; } }

	void Awake()
	{
		rBody = GetComponent<Rigidbody>();
	}

	void Update()
	{
		h = CF2Input.GetAxis("Horizontal");
		v = CF2Input.GetAxis("Vertical");
	}

	void FixedUpdate()
	{
		foreach (GenericBehaviour behaviour in behaviours)
		{
			if (behaviour.enabled && behaviour.GetBehaviourCode() == defaultBehaviour)
			{
				behaviour.LocalFixedUpdate();
			}
		}
	}

	public void SubscribeBehaviour(GenericBehaviour behaviour)
	{
		behaviours.Add(behaviour);
	}

	public void RegisterDefaultBehaviour(int behaviourCode)
	{
		defaultBehaviour = behaviourCode;
	}

	public bool IsMoving()
	{
		return h != 0 || v != 0;
	}

	// Sprinting needs the Sprint button held while moving.
	public bool isSprinting()
	{
		return CF2Input.GetButton("Sprint") && IsMoving();
	}

	public void SetLastDirection(Vector3 direction)
	{
		lastDirection = direction;
	}

	// While idle, keep turning toward the last direction moved in.
	public void Repositioning()
	{
		if (lastDirection != Vector3.zero)
		{
			lastDirection.y = 0;
			Quaternion targetRotation = Quaternion.LookRotation(lastDirection);
			rBody.MoveRotation(Quaternion.Slerp(rBody.rotation, targetRotation, turnSmoothing * Time.deltaTime));
		}
	}
}
