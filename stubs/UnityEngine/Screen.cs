// Stand-in for the engine's Screen, ScreenOrientation and Camera: a 1080x1920 portrait screen (dpi 400)
// that player/ may resize and turn, and orthographic cameras.
namespace UnityEngine
{
	public enum ScreenOrientation { Portrait = 1, PortraitUpsideDown = 2, LandscapeLeft = 3, LandscapeRight = 4, AutoRotation = 5 }

	public static class Screen
	{
		static ScreenOrientation s_Orientation = ScreenOrientation.Portrait;

		public static int width { get; private set; } = 1080;
		public static int height { get; private set; } = 1920;
		public static float dpi { get { return 400f; } }
		public static bool autorotateToPortrait, autorotateToPortraitUpsideDown, autorotateToLandscapeLeft, autorotateToLandscapeRight;

		/// <summary>
		/// The device's orientation. Setting AutoRotation lets the device turn and leaves the reported value as it was.
		/// </summary>
		public static ScreenOrientation orientation
		{
			get { return s_Orientation; }
			set { if (value != ScreenOrientation.AutoRotation) s_Orientation = value; }
		}

		public static void SetResolution(int width, int height, bool fullscreen)
		{
			Screen.width = width;
			Screen.height = height;
		}
	}

	/// <summary>
	/// An orthographic camera looking along its transform's forward axis.
	/// </summary>
	public class Camera : Behaviour
	{
		public bool orthographic;
		public float orthographicSize = 5f;
		public float farClipPlane = 1000f;

		/// <summary>
		/// The first enabled camera on an active object tagged MainCamera.
		/// </summary>
		public static Camera main
		{
			get
			{
				foreach (Camera c in Engine.FindActive(typeof(Camera)))
					if (c.enabled && c.gameObject.tag == "MainCamera") return c;
				return null;
			}
		}

		public float aspect { get { return (float)Screen.width / Screen.height; } }

		public Vector3 ViewportToWorldPoint(Vector3 p)
		{
			Transform t = transform;
			return t.position + t.right * ((p.x - 0.5f) * 2f * orthographicSize * aspect)
				+ t.up * ((p.y - 0.5f) * 2f * orthographicSize) + t.forward * p.z;
		}

		public Vector3 WorldToViewportPoint(Vector3 p)
		{
			Transform t = transform;
			Vector3 d = p - t.position;
			return new Vector3(Vector3.Dot(d, t.right) / (2f * orthographicSize * aspect) + 0.5f,
				Vector3.Dot(d, t.up) / (2f * orthographicSize) + 0.5f, Vector3.Dot(d, t.forward));
		}

		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			return ViewportToWorldPoint(new Vector3(p.x / Screen.width, p.y / Screen.height, p.z));
		}

		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Vector3 v = WorldToViewportPoint(p);
			return new Vector3(v.x * Screen.width, v.y * Screen.height, v.z);
		}
	}
}
