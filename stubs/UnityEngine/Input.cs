// Stand-in for the engine's Input, KeyCode and Gyroscope: the pointer, keys and gyro that player/ sets from typed commands.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum KeyCode { N = 110 }

	public class Gyroscope
	{
		public bool enabled { get; set; }
		Vector3 m_RotationRate;
		/// <summary>A gyro that is off reports no rotation.</summary>
		public Vector3 rotationRateUnbiased { get { return enabled ? m_RotationRate : Vector3.zero; } set { m_RotationRate = value; } }
	}

	public static class Input
	{
		static readonly bool[] s_MouseButtons = new bool[3];
		static readonly Dictionary<KeyCode, int> s_KeyDownFrame = new Dictionary<KeyCode, int>();

		public static Vector3 mousePosition { get; set; }
		public static int touchCount { get; set; }
		public static Gyroscope gyro { get; } = new Gyroscope();

		public static bool GetMouseButton(int button) { return s_MouseButtons[button]; }
		public static void SetMouseButton(int button, bool down) { s_MouseButtons[button] = down; }

		/// <summary>
		/// True during the frame after PressKey.
		/// </summary>
		public static bool GetKeyDown(KeyCode key)
		{
			int frame;
			return s_KeyDownFrame.TryGetValue(key, out frame) && frame == Time.frameCount;
		}

		public static void PressKey(KeyCode key) { s_KeyDownFrame[key] = Time.frameCount + 1; }
	}
}
