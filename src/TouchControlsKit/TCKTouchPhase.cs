namespace TouchControlsKit
{
	/// <summary>
	/// The phases a touch goes through, from the finger going down to it lifting.
	/// </summary>
	public enum TCKTouchPhase
	{
		Began,
		Moved,
		Stationary,
		Ended
	}
}
