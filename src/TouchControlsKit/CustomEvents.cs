using UnityEngine.Events;

namespace TouchControlsKit
{
	/// <summary>
	/// Action event managers.
	/// </summary>
	[System.Serializable] public class ActionEvent : UnityEvent {}
	/// <summary>
	/// The Always variants also pass the touch phase, so one listener can handle every phase.
	/// </summary>
	[System.Serializable] public class AlwaysActionEvent : UnityEvent<TCKTouchPhase> {}
	
	/// <summary>
	/// Axes event managers.
	/// </summary>
	[System.Serializable] public class AxesEvent : UnityEvent<float, float> {}
	[System.Serializable] public class AlwaysAxesEvent : UnityEvent<float, float, TCKTouchPhase> {}
}
