/*
 * Checks the player's movement through the Horizontal and Vertical axes and the Run, Sprint and
 * Jump buttons. Results are read from the Animator's Speed and Jump parameters and from the
 * player's position and yaw. Held buttons stay in Input until removed, while presses added to
 * buttonsDown last one frame. The last test checks the touch axis and the three-argument touch
 * event on their own.
 */
using TouchControlsKit;
using UnityEngine;
using Xunit;

public class PlayerTests : GameTest
{
	static void Axis(float h, float v)
	{
		Input.axes["Horizontal"] = h;
		Input.axes["Vertical"] = v;
	}

	static float Speed => Anim.GetFloat("Speed");
	static float Yaw => Find("player").transform.rotation.eulerAngles.y;

	[Fact]
	public void SpeedFollowsWalkRunSprintAndStop()
	{
		Load("Demo", 1);
		Axis(0, 1);
		Run(1);
		// Walking gives 0.15, Run 1 and Sprint 2, each after a second of damping; with no input it
		// returns to 0.
		Assert.Equal(0.15f, Speed, 2);
		Input.buttonsHeld.Add("Run");
		Run(1);
		Assert.Equal(1, Speed, 2);
		Input.buttonsHeld.Add("Sprint");
		Run(1);
		Assert.Equal(2, Speed, 2);
		Axis(0, 0);
		Run(1);
		Assert.Equal(0, Speed, 2);
	}

	[Fact]
	public void CarryingSlowsToFixedSpeeds()
	{
		Load("Demo", 1);
		Goto("body1-1");
		Run(1.5f);
		// Carrying fixes the speed at 0.65 while standing and 0.8 while moving.
		Assert.Equal(0.65f, Speed, 2);
		Assert.True(Anim.GetBool("PickStand"));
		Axis(0, 1);
		Run(1);
		Assert.Equal(0.8f, Speed, 2);
		Assert.False(Anim.GetBool("PickStand"));
	}

	[Fact]
	public void PlayerTurnsTowardCameraRelativeInputAndKeepsItWhenIdle()
	{
		Load("Demo", 1);
		// Right input turns the player toward 90°, partway after 0.5 s; the yaw is kept once input
		// stops, and left input turns to 270°.
		Axis(1, 0);
		Run(0.5f);
		float partway = Yaw;
		Assert.InRange(partway, 10, 85);
		Axis(0, 0);
		Run(3);
		Assert.Equal(90, Yaw, 0);
		Axis(-0.5f, 0);
		Run(3);
		Assert.Equal(270, Yaw, 0);
	}

	[Fact]
	public void JumpLiftsOnlyWhileMovingAndLandsToJumpAgain()
	{
		Load("Demo", 1);
		Axis(0, 1);
		Run(0.1f);
		for (int jump = 0; jump < 2; jump++)
		{
			// The press is cleared after each frame, so each jump adds it again; jumping twice
			// shows that landing allows another jump.
			Input.buttonsDown.Add("Jump");
			Run(0.1f);
			Assert.True(Anim.GetBool("Jump"));
			Assert.True(Find("player").transform.position.y > 0.5f);
			Run(3);
			Assert.False(Anim.GetBool("Jump"));
			Assert.Equal(0, Find("player").transform.position.y);
		}
		Axis(0, 0);
		Run(1);
		// Standing still, a jump sets the Jump bool but does not lift the player.
		Input.buttonsDown.Add("Jump");
		Run(0.1f);
		Assert.True(Anim.GetBool("Jump"));
		Assert.Equal(0, Find("player").transform.position.y);
	}

	[Fact]
	public void TouchAxisKeepsItsNameAndInvertsOnWrite()
	{
		var axis = new TouchControlsKit.Axis("Horizontal");
		Assert.Equal("Horizontal", axis.Name);
		// An empty name is ignored, and inverse negates values set afterward.
		axis.Name = "";
		Assert.Equal("Horizontal", axis.Name);
		axis.Name = "Turn";
		Assert.Equal("Turn", axis.Name);
		axis.SetValue(0.5f);
		Assert.Equal(0.5f, axis.value);
		axis.inverse = true;
		axis.SetValue(0.5f);
		Assert.Equal(-0.5f, axis.value);

		var phases = new System.Collections.Generic.List<TCKTouchPhase>();
		var touched = new AlwaysAxesEvent();
		touched.AddListener((x, y, phase) => phases.Add(phase));
		touched.Invoke(1, 0, TCKTouchPhase.Began);
		touched.Invoke(1, 0, TCKTouchPhase.Ended);
		Assert.Equal(new[] { TCKTouchPhase.Began, TCKTouchPhase.Ended }, phases);
	}
}
