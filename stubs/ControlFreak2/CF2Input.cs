// Stand-in for the ControlFreak2 input asset: reads the engine stand-in's virtual buttons and axes.
using UnityEngine;

namespace ControlFreak2
{
	public static class CF2Input
	{
		public static bool GetButton(string name) => Input.GetButton(name);
		public static bool GetButtonDown(string name) => Input.GetButtonDown(name);
		public static float GetAxis(string name) => Input.GetAxis(name);
	}
}
