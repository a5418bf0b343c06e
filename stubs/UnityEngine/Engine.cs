// Stand-in for the Unity engine (not Unity's code): time, screen, input, camera, physics, animator,
// audio, microphone, prefs, resources, scenes and the small types that the game calls.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Time
	{
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
		public static float timeScale = 1f;
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
	}

	public static class Screen
	{
		public static int width { get; private set; } = 480;
		public static int height { get; private set; } = 800;
		public static int sleepTimeout;

		public static void SetResolution(int w, int h, bool fullscreen)
		{
			width = w;
			height = h;
		}
	}

	public enum KeyCode
	{
		None,
		Escape,
	}

	public enum TouchPhase
	{
		Began,
		Moved,
		Stationary,
		Ended,
		Canceled,
	}

	public enum TextAnchor
	{
		LowerCenter,
	}

	public struct Touch
	{
		public TouchPhase phase;
		public Vector2 deltaPosition;
	}

	/// <summary>What the host fed for this frame; cleared after it.</summary>
	public static class Input
	{
		internal static bool down;
		internal static bool up;
		internal static KeyCode key;
		internal static List<Touch> touches = new List<Touch>();

		public static Vector3 mousePosition { get; internal set; }

		public static bool GetMouseButtonDown(int button)
		{
			// Only button 0 is ever down or up in this stub, unlike Unity, which also reports the
			// other mouse buttons.
			return button == 0 && down;
		}

		public static bool GetMouseButtonUp(int button)
		{
			return button == 0 && up;
		}

		public static bool GetKeyDown(KeyCode k)
		{
			return key == k && k != KeyCode.None;
		}

		public static int touchCount { get { return touches.Count; } }

		public static Touch GetTouch(int index)
		{
			return touches[index];
		}
	}

	/// <summary>A perspective camera: fieldOfView is vertical, the aspect is the screen's.</summary>
	public class Camera : Behaviour
	{
		public float fieldOfView = 60f;

		public static Camera main
		{
			get
			{
				foreach (GameObject go in EngineHost.scene) {
					Camera c = go.GetComponent<Camera>();
					if (c != null && go.CompareTag("MainCamera") && c.isActiveAndEnabled) {
						return c;
					}
				}
				return null;
			}
		}

		Vector3 View(Vector3 screen)
		{
			float tan = (float)Math.Tan(fieldOfView * Math.PI / 360.0);
			float aspect = (float)Screen.width / Screen.height;
			return new Vector3((screen.x / Screen.width * 2f - 1f) * tan * aspect, (screen.y / Screen.height * 2f - 1f) * tan, 1f);
		}

		public Ray ScreenPointToRay(Vector3 position)
		{
			return new Ray(transform.position, transform.rotation * View(position));
		}

		/// <summary>The point at position.z in front of the camera.</summary>
		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			return transform.position + transform.rotation * (View(position) * position.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 v = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			Vector3 unit = View(new Vector3(Screen.width, Screen.height, 0f));
			return new Vector3((v.x / v.z / unit.x + 1f) * Screen.width / 2f, (v.y / v.z / unit.y + 1f) * Screen.height / 2f, v.z);
		}
	}

	public class Collider : Component
	{
		public bool isTrigger;
	}

	public class SphereCollider : Collider
	{
		public float radius = 0.5f;
	}

	public struct RaycastHit
	{
		public Collider collider;
		public float distance;
	}

	public static class LayerMask
	{
		public static int NameToLayer(string layerName)
		{
			// Only PlayerAni is known here and gives 8. Every other name, Default included, gives
			// -1, where Unity returns the project's layer index (0 for Default).
			return layerName == "PlayerAni" ? 8 : -1;
		}
	}

	public static class Physics
	{
		/// <summary>The nearest sphere collider on the masked layers that the ray meets.</summary>
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
		{
			hitInfo = new RaycastHit { distance = maxDistance };
			// Only sphere colliders are tested, and a ray that starts inside one hits its far
			// side, unlike Unity, whose raycasts skip colliders that contain the origin.
			foreach (SphereCollider c in EngineHost.Colliders()) {
				if (((1 << c.gameObject.layer) & layerMask) == 0) {
					continue;
				}
				Vector3 oc = ray.origin - c.transform.position;
				float b = Vector3.Dot(oc, ray.direction);
				float disc = b * b - (Vector3.Dot(oc, oc) - c.radius * c.radius);
				if (disc < 0f) {
					continue;
				}
				float t = -b - (float)Math.Sqrt(disc);
				if (t < 0f) {
					t = -b + (float)Math.Sqrt(disc);
				}
				if (t >= 0f && t <= hitInfo.distance) {
					hitInfo = new RaycastHit { collider = c, distance = t };
				}
			}
			return hitInfo.collider != null;
		}
	}

	public struct AnimatorStateInfo
	{
		internal string name;
		internal string tag;

		public bool IsName(string n)
		{
			return name == n;
		}

		public bool IsTag(string t)
		{
			return tag == t;
		}
	}

	public class StateMachineBehaviour : Object
	{
		public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
		{
		}
	}

	/// <summary>Keeps the parameters that are set; with no controller asset, the host enters the
	/// states.</summary>
	public class Animator : Behaviour
	{
		Dictionary<string, object> parameters = new Dictionary<string, object>();
		AnimatorStateInfo current;
		AnimatorStateInfo next;

		/// <summary>
		/// A trigger stays true until it is set again, since no transition here consumes it as
		/// Unity's would.
		/// </summary>
		public void SetTrigger(string n) { parameters[n] = true; }
		public void SetBool(string n, bool value) { parameters[n] = value; }
		public void SetInteger(string n, int value) { parameters[n] = value; }
		public void SetFloat(string n, float value) { parameters[n] = value; }

		public bool GetBool(string n) { return parameters.TryGetValue(n, out object v) && (bool)v; }
		public int GetInteger(string n) { return parameters.TryGetValue(n, out object v) ? (int)v : 0; }
		public float GetFloat(string n) { return parameters.TryGetValue(n, out object v) ? (float)v : 0f; }

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) { return current; }
		public AnimatorStateInfo GetNextAnimatorStateInfo(int layerIndex) { return next; }
		public bool IsInTransition(int layerIndex) { return next.name != null; }

		/// <summary>Host only: enters a named, tagged state (or starts the transition to it), and
		/// calls OnStateEnter on the state's behaviours.</summary>
		public void EnterState(string stateName, string stateTag, bool inTransition = false, params StateMachineBehaviour[] behaviours)
		{
			AnimatorStateInfo info = new AnimatorStateInfo { name = stateName, tag = stateTag };
			next = inTransition ? info : new AnimatorStateInfo();
			if (!inTransition) {
				current = info;
			}
			foreach (StateMachineBehaviour b in behaviours) {
				b.OnStateEnter(this, info, 0);
			}
		}
	}

	/// <summary>Samples kept in memory; length in seconds is samples over frequency.</summary>
	public class AudioClip : Object
	{
		float[] data;
		public int samples { get; private set; }
		public int frequency { get; private set; }

		public float length { get { return (float)samples / frequency; } }

		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
		{
			return new AudioClip { name = name, data = new float[lengthSamples * channels], samples = lengthSamples, frequency = frequency };
		}

		public bool GetData(float[] buffer, int offsetSamples)
		{
			for (int i = 0; i < buffer.Length; i++) {
				buffer[i] = data[(offsetSamples + i) % data.Length];
			}
			return true;
		}

		public bool SetData(float[] buffer, int offsetSamples)
		{
			for (int i = 0; i < buffer.Length; i++) {
				data[(offsetSamples + i) % data.Length] = buffer[i];
			}
			return true;
		}
	}

	/// <summary>Plays while the clip's time, sped up by pitch, runs; a looping clip plays until
	/// stopped.</summary>
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float pitch = 1f;
		public bool loop;
		float level = 1f;
		bool playing;
		float startTime;
		float oneShotEnd;

		/// <summary>The last clip that PlayOneShot played.</summary>
		public AudioClip oneShotClip { get; private set; }

		public float volume
		{
			get { return level; }
			set { level = Mathf.Clamp(value, 0f, 1f); }
		}

		public bool isPlaying
		{
			get { return playing && clip != null && (loop || (Time.time - startTime) * pitch < clip.length) || Time.time < oneShotEnd; }
		}

		public void Play()
		{
			playing = true;
			startTime = Time.time;
		}

		public void Stop()
		{
			playing = false;
		}

		public void PlayOneShot(AudioClip shot)
		{
			oneShotClip = shot;
			oneShotEnd = Time.time + shot.length / pitch;
		}
	}

	/// <summary>A device: it records what the host feeds it, silence otherwise.</summary>
	public static class Microphone
	{
		internal static AudioClip recording;
		internal static int position;
		internal static float pending;
		internal static Queue<float> fed = new Queue<float>();

		public static AudioClip Start(string deviceName, bool loop, int lengthSec, int frequency)
		{
			// loop and deviceName are ignored, and the clip always wraps; Unity stops recording at
			// the clip's end when loop is false.
			recording = AudioClip.Create("Microphone", lengthSec * frequency, 1, frequency, false);
			position = 0;
			return recording;
		}

		public static int GetPosition(string deviceName)
		{
			return position;
		}

		public static void End(string deviceName)
		{
			recording = null;
		}

		internal static void Advance(float seconds)
		{
			if (recording == null) {
				return;
			}
			pending += seconds * recording.frequency;
			float[] one = new float[1];
			for (; pending >= 1f; pending -= 1f) {
				one[0] = fed.Count > 0 ? fed.Dequeue() : 0f;
				recording.SetData(one, position);
				position = (position + 1) % recording.samples;
			}
		}
	}

	public static class PlayerPrefs
	{
		/// <summary>
		/// Kept only in memory for the run, unlike Unity, which saves PlayerPrefs to disk.
		/// </summary>
		internal static Dictionary<string, int> ints = new Dictionary<string, int>();

		public static int GetInt(string key, int defaultValue = 0)
		{
			return ints.TryGetValue(key, out int v) ? v : defaultValue;
		}

		public static void SetInt(string key, int value)
		{
			ints[key] = value;
		}
	}

	public static class Resources
	{
		internal static Dictionary<string, Object> assets = new Dictionary<string, Object>();

		public static Object Load(string path)
		{
			return assets.TryGetValue(path, out Object o) ? o : null;
		}

		public static Object Load(string path, Type systemTypeInstance)
		{
			Object o = Load(path);
			return systemTypeInstance.IsInstanceOfType(o) ? o : null;
		}
	}

	public static class Application
	{
		/// <summary>Prints the address and keeps it in EngineHost.OpenedURL.</summary>
		public static void OpenURL(string url)
		{
			// Prints the address and opens nothing, unlike Unity.
			Console.WriteLine("OpenURL " + url);
			EngineHost.OpenedURL = url;
		}
	}

	public class AsyncOperation
	{
		internal string sceneName;
		public float progress { get; internal set; }
		public bool allowSceneActivation = true;
	}

	public class Sprite : Object
	{
	}

	public class Texture : Object
	{
	}

	public class SpriteRenderer : Component
	{
		public Sprite sprite;
	}

	/// <summary>No mesh: blend shape weights are kept and read back.</summary>
	public class SkinnedMeshRenderer : Component
	{
		Dictionary<int, float> weights = new Dictionary<int, float>();

		public float GetBlendShapeWeight(int index) { return weights.TryGetValue(index, out float w) ? w : 0f; }
		public void SetBlendShapeWeight(int index, float value) { weights[index] = value; }
	}
}

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public string name;
	}

	/// <summary>Scenes are names: loading one makes it the active scene.</summary>
	public static class SceneManager
	{
		internal static string active;

		public static void LoadScene(string sceneName)
		{
			Console.WriteLine("LoadScene " + sceneName);
			// The scene becomes active at once, unlike Unity, which finishes a LoadScene in the
			// next frame.
			active = sceneName;
		}

		/// <summary>The progress runs up over the next frames; the scene is active once it is 1.</summary>
		public static AsyncOperation LoadSceneAsync(string sceneName)
		{
			AsyncOperation op = new AsyncOperation { sceneName = sceneName };
			EngineHost.loads.Add(op);
			return op;
		}

		public static Scene GetActiveScene()
		{
			return new Scene { name = active };
		}
	}
}
