// Stand-in for the Unity engine (UnityEngine): Input, the keys, mouse and touches as the host sets them in Engine.
using System;

namespace UnityEngine
{
	public static class Input
	{
		static readonly Gyroscope gyroscope = new Gyroscope();

		public static bool GetKey(KeyCode key)
		{
			return Engine.keysHeld.Contains(key);
		}

		// True only in the frame after the press.
		public static bool GetKeyDown(KeyCode key)
		{
			return Engine.keysDown.Contains(key);
		}

		public static bool GetKeyUp(KeyCode key)
		{
			return Engine.keysUp.Contains(key);
		}

		public static bool GetMouseButtonDown(int button)
		{
			return GetKeyDown(KeyCode.Mouse0 + button);
		}

		public static bool anyKey
		{
			get { return Engine.keysHeld.Count > 0; }
		}

		public static Vector3 mousePosition
		{
			get { return Engine.mousePosition; }
		}

		// The mouse's move since the last frame, times Unity's default sensitivity 0.1; the project's other axes as the host sets them in Engine.axes.
		public static float GetAxis(string axisName)
		{
			Vector3 delta = Engine.mousePosition - Engine.lastMousePosition;
			if (axisName == "Mouse X") return delta.x * 0.1f;
			if (axisName == "Mouse Y") return delta.y * 0.1f;
			float value;
			if (Engine.axes.TryGetValue(axisName, out value)) return value;
			throw new ArgumentException("Input Axis " + axisName + " is not setup.");
		}

		public static int touchCount
		{
			get { return Engine.touches.Count; }
		}

		public static Touch[] touches
		{
			get { return Engine.touches.ToArray(); }
		}

		public static Gyroscope gyro
		{
			get { return gyroscope; }
		}
	}

	public class Gyroscope
	{
		public bool enabled;
	}

	public struct Touch
	{
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public TouchPhase phase { get; set; }
	}

	public enum TouchPhase
	{
		Began = 0,
		Moved = 1,
		Stationary = 2,
		Ended = 3,
		Canceled = 4
	}

	/// <summary>
	/// Only the keys used here; Unity's KeyCode has many more, with these same values.
	/// </summary>
	public enum KeyCode
	{
		None = 0,
		Escape = 27,
		B = 98,
		C = 99,
		F = 102,
		H = 104,
		K = 107,
		L = 108,
		P = 112,
		LeftShift = 304,
		Mouse0 = 323
	}
}
