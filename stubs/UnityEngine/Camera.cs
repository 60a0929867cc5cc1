// Stand-in for the Unity engine (UnityEngine): Camera, a perspective camera whose screen maths follow its transform, field of view, aspect and the Screen size.
namespace UnityEngine
{
	public class Camera : Behaviour
	{
		// Unity's default near clip plane, where ScreenPointToRay's rays start.
		const float nearClipPlane = 0.3f;

		public float fieldOfView = 60f;
		public Rect rect = new Rect(0f, 0f, 1f, 1f);
		public int cullingMask = -1;
		public CameraClearFlags clearFlags = CameraClearFlags.Skybox;
		public TransparencySortMode transparencySortMode;
		[SerializeField]
		float fixedAspect;

		public static Camera current { get; private set; }

		public static void SetupCurrent(Camera cur)
		{
			current = cur;
		}

		// Width over height of the camera's part of the screen, unless a value was set (until ResetAspect).
		public float aspect
		{
			get
			{
				if (fixedAspect > 0f) return fixedAspect;
				Rect pixels = PixelRect();
				return pixels.size.y > 0f ? pixels.size.x / pixels.size.y : 1f;
			}
			set { fixedAspect = value; }
		}

		public void ResetAspect()
		{
			fixedAspect = 0f;
		}

		// x and y in pixels, z the distance in front of the camera.
		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			float tan = Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
			float x = local.x / (local.z * tan * aspect);
			float y = local.y / (local.z * tan);
			Rect pixels = PixelRect();
			return new Vector3(pixels.xMin + (x + 1f) * 0.5f * pixels.size.x, pixels.yMin + (y + 1f) * 0.5f * pixels.size.y, local.z);
		}

		// z is the distance in front of the camera.
		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			float tan = Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
			Rect pixels = PixelRect();
			float x = ((position.x - pixels.xMin) / pixels.size.x * 2f - 1f) * tan * aspect * position.z;
			float y = ((position.y - pixels.yMin) / pixels.size.y * 2f - 1f) * tan * position.z;
			return transform.position + transform.rotation * new Vector3(x, y, position.z);
		}

		public Ray ScreenPointToRay(Vector3 position)
		{
			Vector3 near = ScreenToWorldPoint(new Vector3(position.x, position.y, nearClipPlane));
			return new Ray(near, near - transform.position);
		}

		// The camera's part of the screen in pixels, its rect kept within the screen as Unity does.
		Rect PixelRect()
		{
			float xMin = Mathf.Clamp01(rect.xMin), xMax = Mathf.Clamp01(rect.xMax);
			float yMin = Mathf.Clamp01(rect.yMin), yMax = Mathf.Clamp01(rect.yMax);
			return new Rect(xMin * Screen.width, yMin * Screen.height, (xMax - xMin) * Screen.width, (yMax - yMin) * Screen.height);
		}
	}

	public enum CameraClearFlags
	{
		Skybox = 1,
		SolidColor = 2
	}

	public enum TransparencySortMode
	{
		Default = 0,
		Orthographic = 2
	}
}
