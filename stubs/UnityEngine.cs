// Stand-in for the Unity engine: a plain replacement with only the members that the game's scripts call.
// It renders, plays and stores nothing; the caller does the engine's part (Start, Update, Time.deltaTime).
using System.Collections.Generic;

namespace UnityEngine {
	public class MonoBehaviour {
		public GameObject gameObject;
		public Transform transform { get { return gameObject.transform; } }
		public Renderer renderer { get { return gameObject.renderer; } }
		public Collider collider { get { return gameObject.collider; } }
	}

	public class GameObject {
		public bool activeSelf = true;
		public Transform transform = new Transform();
		public Renderer renderer = new Renderer();
		public Collider collider = new Collider();

		public void SetActive(bool value) { activeSelf = value; }

		// As a scene does: puts a script on this object.
		public T AddComponent<T>() where T : MonoBehaviour, new() {
			T component = new T();
			component.gameObject = this;
			return component;
		}
	}

	public class Transform {
		public Transform parent;
		public Vector3 position;
		/// <summary>
		/// localScale starts at zero in this stub, whereas Unity gives a new object a scale of one.
		/// </summary>
		public Vector3 localScale;
	}

	public class Renderer { public Material material = new Material(); }

	public class Material {
		Dictionary<string, Color> colors = new Dictionary<string, Color>();
		public Vector2 mainTextureOffset;

		public Color GetColor(string name) { Color color; colors.TryGetValue(name, out color); return color; }
		public void SetColor(string name, Color color) { colors[name] = color; }
	}

	public class Collider { public bool enabled; }
	public class ParticleSystem { public bool enableEmission; }
	public class TextMesh { public string text; }
	public class AudioClip { public string name; }

	public class AudioSource {
		public AudioClip clip;
		public bool isPlaying;
		public void Play() { isPlaying = true; }
		public void Pause() { isPlaying = false; }
	}

	public struct Color { public float a; }

	public struct Vector2 {
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
	}

	public struct Vector3 {
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
	}

	public static class Mathf {
		public static float Clamp(float value, float min, float max) { return value < min ? min : value > max ? max : value; }
	}

	public static class Time { public static float deltaTime; }

	public enum NetworkReachability { NotReachable, ReachableViaLocalAreaNetwork }

	public static class Application { public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork; }

	// Kept in memory only.
	public static class PlayerPrefs {
		static Dictionary<string, int> ints = new Dictionary<string, int>();
		public static int GetInt(string key, int defaultValue) { int value; return ints.TryGetValue(key, out value) ? value : defaultValue; }
		public static void SetInt(string key, int value) { ints[key] = value; }
		/// <summary>
		/// Save does nothing here, while Unity writes the values to disk.
		/// </summary>
		public static void Save() { }
	}
}
