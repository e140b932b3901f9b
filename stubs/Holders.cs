// Stand-in for the engine: renderers, meshes, audio, animation and the static services. Nothing is drawn or heard;
// each holder keeps and advances the values that the scripts set and read.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public static class Time
	{
		/// <summary>
		/// Time advances by a fixed step: time is frames run times Engine.step, and deltaTime is
		/// always that step. In Unity both follow the real time between frames.
		/// </summary>
		public static float time => Engine.time;
		public static float deltaTime => Engine.step;
	}

	public static class Input
	{
		internal static bool click;
		internal static string key;
		public static Vector3 mousePosition { get; set; }
		public static bool GetMouseButtonDown(int button) => button == 0 && click;
		public static bool GetKeyDown(string name) => key == name;
	}

	public static class Application
	{
		public static int targetFrameRate;
		public static void Quit() => Engine.quit = true;
		/// <summary>
		/// The URL is only logged, unlike Unity, which opens it.
		/// </summary>
		public static void OpenURL(string url) => Debug.Log("OpenURL " + url);
	}

	public static class Debug
	{
		public static void Log(object message) => Console.WriteLine(message);
		public static void LogError(object message) => Console.WriteLine(message);
		public static void DrawRay(Vector3 start, Vector3 dir) { }
		public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
		public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration) { }
	}

	public static class Gizmos
	{
		public static Color color;
		public static void DrawLine(Vector3 from, Vector3 to) { }
		public static void DrawSphere(Vector3 center, float radius) { }
		public static void DrawCube(Vector3 center, Vector3 size) { }
	}

	public class Material : Object
	{
		readonly Dictionary<string, float> floats = new Dictionary<string, float>();
		readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
		internal Object owner;
		public Vector2 mainTextureOffset;
		public Vector2 mainTextureScale = Vector2.one;

		public Material() { }
		public Material(Material source)
		{
			if (source is null) return;
			name = source.name;
			floats = new Dictionary<string, float>(source.floats);
			colors = new Dictionary<string, Color>(source.colors);
			mainTextureOffset = source.mainTextureOffset;
			mainTextureScale = source.mainTextureScale;
		}

		public Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }
		public void SetFloat(string property, float value) => floats[property] = value;
		public float GetFloat(string property) => floats.TryGetValue(property, out float v) ? v : 0;
		public void SetColor(string property, Color value) => colors[property] = value;
		public Color GetColor(string property) => colors.TryGetValue(property, out Color c) ? c : Color.white;
	}

	public class Renderer : Component
	{
		Material shared;
		public bool enabled = true;
		public Material sharedMaterial { get => shared; set => shared = value; }
		public Material material
		{
			get
			{
				if (shared is null || shared.owner != this) shared = new Material(shared) { owner = this };
				return shared;
			}
			set => shared = value;
		}
	}

	public class LineRenderer : Renderer
	{
		Vector3[] points = new Vector3[0];
		public int positionCount { get => points.Length; set => Array.Resize(ref points, value); }
		/// <summary>
		/// SetColors and SetWidth ignore their arguments, unlike Unity, where they set the line's
		/// colors and widths.
		/// </summary>
		public void SetColors(Color start, Color end) { }
		public void SetWidth(float start, float end) { }
		public void SetVertexCount(int count) => positionCount = count;
		public void SetPosition(int index, Vector3 position) => points[index] = position;
		public Vector3 GetPosition(int index) => points[index];
	}

	public class Mesh : Object
	{
		Vector3[] verts = new Vector3[0];
		Color[] cols = new Color[0];
		internal Object owner;
		public Mesh() { }
		internal Mesh(Mesh source) { if (!(source is null)) { verts = source.vertices; cols = source.colors; } }
		public Vector3[] vertices { get => (Vector3[])verts.Clone(); set => verts = (Vector3[])value.Clone(); }
		public Color[] colors { get => (Color[])cols.Clone(); set => cols = (Color[])value.Clone(); }
		public int vertexCount => verts.Length;
	}

	public class MeshFilter : Component
	{
		public Mesh sharedMesh;
		public Mesh mesh
		{
			get
			{
				if (sharedMesh is null || sharedMesh.owner != this) sharedMesh = new Mesh(sharedMesh) { owner = this };
				return sharedMesh;
			}
		}
	}

	public class AudioClip : Object
	{
		public int samples, channels, frequency;
		public float length => frequency > 0 ? samples / (float)frequency : 0;
		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
			new AudioClip { name = name, samples = lengthSamples, channels = channels, frequency = frequency };
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1;
		public bool loop;
		bool playing;
		float startedAt;

		float elapsed => Time.time - startedAt;
		public bool isPlaying => playing && !(clip is null) && (loop || elapsed < clip.length);
		public int timeSamples => isPlaying ? (int)(Math.Max(0, elapsed) * clip.frequency) % Math.Max(1, clip.samples) : 0;

		public void Play() => PlayDelayed(0);
		public void PlayDelayed(float delay)
		{
			playing = true;
			startedAt = Time.time + delay;
		}
		public void Stop() => playing = false;
		/// <summary>
		/// PlayOneShot does nothing and leaves isPlaying unchanged, unlike Unity, which plays the
		/// clip once.
		/// </summary>
		public void PlayOneShot(AudioClip oneShot, float volumeScale) { }
	}

	public enum AnimationBlendMode { Blend, Additive }

	public class AnimationClip : Object
	{
		public float length = 1;
		public WrapMode wrapMode;
	}

	public class AnimationState
	{
		public AnimationClip clip;
		public WrapMode wrapMode;
		public float speed = 1, weight = 1, time;
		public int layer;
		public AnimationBlendMode blendMode;
		public bool enabled;
		public float length => clip.length;
		public float normalizedTime { get => length > 0 ? time / length : 0; set => time = value * length; }
		internal bool Ends => (wrapMode == WrapMode.Default ? clip.wrapMode : wrapMode) <= WrapMode.Once;
	}

	public class Animation : Behaviour
	{
		readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
		readonly Queue<string> queued = new Queue<string>();
		public AnimationClip clip;

		public AnimationState this[string name] => states.TryGetValue(name, out AnimationState s) ? s : null;
		public bool isPlaying => states.Values.Any(s => s.enabled);

		public void AddClip(AnimationClip newClip, string newName)
		{
			states[newName] = new AnimationState { clip = newClip };
			if (clip is null) clip = newClip;
		}

		public bool Play() => Play(states.FirstOrDefault(s => s.Value.clip == clip).Key);
		public bool Play(string name)
		{
			AnimationState state = name == null ? null : this[name];
			if (state == null) return false;
			foreach (AnimationState other in states.Values)
				if (other != state && other.layer == state.layer) Rewind(other);
			state.enabled = true;
			return true;
		}

		/// <summary>
		/// The named clip starts at once and fadeLength is ignored, unlike Unity, which blends over
		/// that time.
		/// </summary>
		public void CrossFade(string name, float fadeLength) => Play(name);

		public void PlayQueued(string name)
		{
			if (isPlaying) queued.Enqueue(name);
			else Play(name);
		}

		public void Stop()
		{
			foreach (AnimationState s in states.Values) Rewind(s);
			queued.Clear();
		}

		static void Rewind(AnimationState s)
		{
			s.enabled = false;
			s.time = 0;
		}

		internal void Tick(float dt)
		{
			foreach (AnimationState s in states.Values.Where(s => s.enabled))
			{
				s.time += dt * s.speed;
				if (s.Ends && (s.time > s.length || s.time < 0)) Rewind(s);
			}
			if (!isPlaying && queued.Count > 0) Play(queued.Dequeue());
		}
	}

	/// <summary>
	/// Parameters are only stored. No controller or state machine runs, so setting them animates
	/// nothing, unlike Unity.
	/// </summary>
	public class Animator : Behaviour
	{
		readonly Dictionary<string, object> values = new Dictionary<string, object>();
		public void SetInteger(string name, int value) => values[name] = value;
		public void SetBool(string name, bool value) => values[name] = value;
		public void SetFloat(string name, float value) => values[name] = value;
		public int GetInteger(string name) => values.TryGetValue(name, out object v) ? (int)v : 0;
		public bool GetBool(string name) => values.TryGetValue(name, out object v) && (bool)v;
		public float GetFloat(string name) => values.TryGetValue(name, out object v) ? (float)v : 0;
	}
}
