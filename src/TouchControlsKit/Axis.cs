/*
 * Holds one named, serializable input axis whose value is negated when inverse is set. A name
 * already set in the Inspector is kept over the constructor argument.
 */
using UnityEngine;

namespace TouchControlsKit
{
	[System.Serializable]
	public sealed class Axis
	{
		public bool inverse;

		public bool enabled = true;

		[SerializeField]
		string name = string.Empty;

		public Axis(string m_Name) {
			name = name == string.Empty ? m_Name : name;
		}

		internal float value { get; private set; }

		public string Name {
			get { return name; }
			set {
				if(name == value || value == string.Empty) return;

				name = value;
			}
		}

		internal void SetValue(float m_value) {
			value = inverse ? -m_value : m_value;
		}
	}
}
