// Stand-in for the Unity engine (UnityEngine): Screen (its size from Engine), Cursor and the copy buffer.
namespace UnityEngine
{
	public static class Screen
	{
		public static int sleepTimeout = SleepTimeout.SystemSetting;

		public static int width
		{
			get { return Engine.screenWidth; }
		}

		public static int height
		{
			get { return Engine.screenHeight; }
		}

		public static bool fullScreen = true;

		// The window takes the size asked for.
		public static void SetResolution(int width, int height, bool fullscreen)
		{
			Engine.screenWidth = width;
			Engine.screenHeight = height;
			fullScreen = fullscreen;
		}

		// Unity's older name for a locked cursor.
		public static bool lockCursor
		{
			get { return Cursor.lockState == CursorLockMode.Locked; }
			set { Cursor.lockState = value ? CursorLockMode.Locked : CursorLockMode.None; }
		}
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
		public const int SystemSetting = -2;
	}

	public static class Cursor
	{
		public static CursorLockMode lockState;
		public static bool visible = true;
		static Texture2D texture;
		static Vector2 hotspot;

		public static void SetCursor(Texture2D texture, Vector2 hotspot, CursorMode cursorMode)
		{
			Cursor.texture = texture;
			Cursor.hotspot = hotspot;
		}
	}

	public enum CursorLockMode
	{
		None = 0,
		Locked = 1,
		Confined = 2
	}

	public enum CursorMode
	{
		Auto = 0
	}

	public static class GUIUtility
	{
		public static string systemCopyBuffer = "";
	}
}
