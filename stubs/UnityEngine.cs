// Stand-in for the Unity engine (UnityEngine and its UI, SceneManagement and EventSystems namespaces):
// only the members that the game's scripts call, plus EngineHost, the player loop that the host drives
// one frame at a time.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public class Object
	{
		public string name;

		public static T FindObjectOfType<T>() where T : Object
		{
			return EngineHost.objects.Where(o => o.activeSelf).SelectMany(o => o.components).OfType<T>().FirstOrDefault();
		}

		public static void DontDestroyOnLoad(Object target)
		{
			((target as GameObject) ?? ((Component)target).gameObject).kept = true;
		}
	}

	public class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool kept;

		public GameObject(string name)
		{
			this.name = name;
			transform = AddComponent<Transform>();
			EngineHost.objects.Add(this);
		}

		public Transform transform { get; }
		public bool activeSelf { get; private set; } = true;
		// Objects here have no parents, so an object is active in the hierarchy when it is active itself.
		public bool activeInHierarchy => activeSelf;

		public void SetActive(bool value)
		{
			activeSelf = value;
		}

		public T GetComponent<T>()
		{
			return components.OfType<T>().FirstOrDefault();
		}

		public T AddComponent<T>() where T : Component, new()
		{
			T component = new T { gameObject = this };
			components.Add(component);
			if (activeSelf) {
				EngineHost.Send(component, "OnEnable");
			}
			return component;
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
	}

	public class MonoBehaviour : Component
	{
		internal bool started;

		public void StartCoroutine(IEnumerator routine)
		{
			EngineHost.Step(new EngineHost.Routine { owner = this, steps = routine });
		}

		public static void print(object message)
		{
			Console.WriteLine(message);
		}
	}

	public class Transform : Component, IEnumerable
	{
		public Vector3 position;
		public Vector3 eulerAngles { get; private set; }

		// Objects here have no parents, so a transform has no children.
		public IEnumerator GetEnumerator()
		{
			yield break;
		}

		public void Rotate(Vector3 axis, float angle)
		{
			Rotate(new Vector3(axis.x * angle, axis.y * angle, axis.z * angle));
		}

		// The angles add up axis by axis: exact for turns about one axis, as the game's are.
		public void Rotate(Vector3 eulers)
		{
			eulerAngles = Wrap(eulerAngles.x + eulers.x, eulerAngles.y + eulers.y, eulerAngles.z + eulers.z);
		}

		public void LookAt(Transform target)
		{
			float x = target.position.x - position.x, y = target.position.y - position.y, z = target.position.z - position.z;
			if (x != 0 || y != 0 || z != 0) {
				double degrees = 180 / Math.PI;
				eulerAngles = Wrap((float)(-Math.Atan2(y, Math.Sqrt(x * x + z * z)) * degrees), (float)(Math.Atan2(x, z) * degrees), 0);
			}
		}

		static Vector3 Wrap(float x, float y, float z)
		{
			return new Vector3((x % 360 + 360) % 360, (y % 360 + 360) % 360, (z % 360 + 360) % 360);
		}
	}

	public struct Vector3
	{
		public float x, y, z;

		public Vector3(float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 back => new Vector3(0, 0, -1);

		public override string ToString()
		{
			return FormattableString.Invariant($"({x:F1}, {y:F1}, {z:F1})");
		}
	}

	public static class Time
	{
		public static float timeScale = 1;
		public static float deltaTime { get; internal set; }
	}

	public enum KeyCode
	{
		Escape = 27
	}

	public static class Input
	{
		public static bool GetKeyUp(KeyCode key)
		{
			return EngineHost.keysUp.Contains(key);
		}
	}

	// Kept in PlayerPrefs.txt in the working folder, a key=value a line, written at each change.
	public static class PlayerPrefs
	{
		const string path = "PlayerPrefs.txt";
		static Dictionary<string, int> values;

		static Dictionary<string, int> Values => values ??= File.Exists(path)
			? File.ReadAllLines(path).Select(line => line.Split('=')).ToDictionary(pair => pair[0], pair => int.Parse(pair[1]))
			: new Dictionary<string, int>();

		public static int GetInt(string key, int defaultValue)
		{
			return Values.TryGetValue(key, out int value) ? value : defaultValue;
		}

		public static void SetInt(string key, int value)
		{
			Values[key] = value;
			Save();
		}

		public static void Save()
		{
			File.WriteAllLines(path, Values.Select(pair => pair.Key + "=" + pair.Value));
		}
	}

	public static class Random
	{
		static readonly System.Random generator = new System.Random();

		// The upper bound is excluded.
		public static int Range(int min, int max)
		{
			return generator.Next(min, max);
		}
	}

	public class Texture : Object { }

	public class Material
	{
		public Texture mainTexture;
	}

	public class MeshRenderer : Component
	{
		public Material material { get; } = new Material();
	}

	// There are no clips here: a source plays until it is stopped.
	public class AudioSource : Component
	{
		public bool isPlaying { get; private set; }

		public void Play()
		{
			isPlaying = true;
		}

		public void Stop()
		{
			isPlaying = false;
		}
	}

	public static class AudioListener
	{
		public static float volume = 1;
	}

	public class TextMesh : Component
	{
		public string text;
	}

	public class WaitForSeconds
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	[AttributeUsage(AttributeTargets.Class)]
	public class ExecuteInEditMode : Attribute { }

	/// <summary>
	/// The player loop, driven by the host: each frame calls Start once on new behaviours, then
	/// FixedUpdate, resumes the coroutines whose wait has passed in scaled time, calls Update, and
	/// ends with the scene load that the frame asked for.
	/// </summary>
	public static class EngineHost
	{
		internal class Routine
		{
			public MonoBehaviour owner;
			public IEnumerator steps;
			public long resumeAt;
		}

		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly HashSet<KeyCode> keysUp = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> keysReleased = new HashSet<KeyCode>();
		static readonly List<Routine> routines = new List<Routine>();
		// Scaled time in microseconds, so that a wait ends on the frame that reaches it.
		static long now;

		public static void ReleaseKey(KeyCode key)
		{
			keysReleased.Add(key);
		}

		public static void Frame(float seconds)
		{
			Time.deltaTime = seconds * Time.timeScale;
			now += Microseconds(Time.deltaTime);
			keysUp.UnionWith(keysReleased);
			keysReleased.Clear();
			foreach (MonoBehaviour behaviour in Behaviours().Where(b => !b.started)) {
				behaviour.started = true;
				Send(behaviour, "Start");
			}
			foreach (MonoBehaviour behaviour in Behaviours().Where(b => b.started)) {
				Send(behaviour, "FixedUpdate");
			}
			foreach (Routine routine in routines.Where(r => r.resumeAt <= now).ToList()) {
				Step(routine);
			}
			foreach (MonoBehaviour behaviour in Behaviours().Where(b => b.started)) {
				Send(behaviour, "Update");
			}
			keysUp.Clear();
			SceneManager.EndOfFrame();
		}

		static List<MonoBehaviour> Behaviours()
		{
			return objects.Where(o => o.activeSelf).SelectMany(o => o.components).OfType<MonoBehaviour>().ToList();
		}

		internal static void Send(Component component, string message)
		{
			MethodInfo method = component.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
			method?.Invoke(component, BindingFlags.DoNotWrapExceptions, null, null, null);
		}

		internal static void Step(Routine routine)
		{
			routines.Remove(routine);
			if (routine.steps.MoveNext()) {
				routine.resumeAt = now + (routine.steps.Current is WaitForSeconds wait ? Microseconds(wait.seconds) : 0);
				routines.Add(routine);
			}
		}

		// The old scene's objects go, with their coroutines; those kept with DontDestroyOnLoad stay.
		internal static void DestroyScene()
		{
			foreach (GameObject gone in objects.Where(o => !o.kept).ToList()) {
				objects.Remove(gone);
				if (gone.activeSelf) {
					gone.components.ForEach(c => Send(c, "OnDisable"));
				}
			}
			routines.RemoveAll(r => !objects.Contains(r.owner.gameObject));
		}

		static long Microseconds(float seconds)
		{
			return (long)Math.Round(seconds * 1e6);
		}
	}
}

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public string name { get; internal set; }

		public GameObject[] GetRootGameObjects()
		{
			return EngineHost.objects.Where(o => !o.kept).ToArray();
		}
	}

	public static class SceneManager
	{
		static string active = "";
		static string pending;

		// Raised after a load, so that the host builds the scene's objects, as Unity does from its scene files.
		public static event Action<Scene> sceneLoaded;

		public static void LoadScene(string sceneName)
		{
			pending = sceneName;
		}

		public static void LoadSceneAsync(string sceneName)
		{
			pending = sceneName;
		}

		public static Scene GetActiveScene()
		{
			return new Scene { name = active };
		}

		internal static void EndOfFrame()
		{
			if (pending != null) {
				string loaded = pending;
				pending = null;
				EngineHost.DestroyScene();
				active = loaded;
				sceneLoaded?.Invoke(GetActiveScene());
			}
		}
	}
}

namespace UnityEngine.UI
{
	public class Text : Component
	{
		public string text;
	}

	public class Button : Component
	{
		public bool interactable = true;
	}

	public class Slider : Component
	{
		public float value;
	}
}

namespace UnityEngine.EventSystems
{
	public class EventSystem : Component { }

	public class StandaloneInputModule : Component { }
}
