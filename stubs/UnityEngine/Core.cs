// Stand-in for the Unity engine's services and value types (Time, Input, Application, Debug,
// PlayerPrefs, Resources, math types, audio, light, camera, canvas, sprites, textures, WWW and
// the yield instructions). Nothing is drawn or played: host/ shows the state as text.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	public static class Time
	{
		public static float time { get; private set; }
		public static float deltaTime { get; private set; }
		public static float unscaledDeltaTime { get; private set; }
		public static float timeScale { get; set; } = 1f;

		internal static void Advance(float dt)
		{
			unscaledDeltaTime = dt;
			deltaTime = dt * timeScale;
			time += deltaTime;
		}

		internal static void Reset()
		{
			time = deltaTime = unscaledDeltaTime = 0f;
			timeScale = 1f;
		}
	}

	public enum KeyCode { None, Escape }

	public enum DeviceOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft }

	public static class Input
	{
		private static KeyCode pressed, down;

		public static DeviceOrientation deviceOrientation { get; set; }

		/// <summary>A key pressed now reads as down during the next frame.</summary>
		public static void Press(KeyCode key) => pressed = key;
		public static bool GetKeyDown(KeyCode key) => key == down;

		internal static void NextFrame()
		{
			down = pressed;
			pressed = KeyCode.None;
		}
	}

	public static class Application
	{
		public static string productName = string.Empty;
		public static string identifier = string.Empty;
		public static string version = string.Empty;

		public static event Action quitting;

		/// <summary>
		/// OpenURL only prints the address, while Unity hands it to the system, which opens it in
		/// the matching app.
		/// </summary>
		public static void OpenURL(string url) => Console.WriteLine("OpenURL: " + url);

		public static void Quit()
		{
			// Quit leaves the program running: it saves and raises quitting, as Unity also does on
			// the way out, but Unity then closes the player.
			PlayerPrefs.Save();
			quitting?.Invoke();
		}
	}

	public static class Debug
	{
		public static void Log(object message) => Console.WriteLine(message);
		public static void LogWarning(object message) => Console.WriteLine("Warning: " + message);
		public static void LogError(object message) => Console.WriteLine("Error: " + message);
	}

	/// <summary>Values survive a restart through the file at <see cref="path"/>, written on Save.</summary>
	public static class PlayerPrefs
	{
		private static readonly Dictionary<string, object> values = new Dictionary<string, object>();

		/// <summary>The file Save writes; null keeps the values in memory only.</summary>
		public static string path;

		public static void SetInt(string key, int value) => values[key] = value;
		public static void SetFloat(string key, float value) => values[key] = value;
		public static void SetString(string key, string value) => values[key] = value;
		public static int GetInt(string key, int defaultValue = 0) => values.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
		public static float GetFloat(string key, float defaultValue = 0f) => values.TryGetValue(key, out var v) && v is float f ? f : defaultValue;
		public static string GetString(string key, string defaultValue = "") => values.TryGetValue(key, out var v) && v is string s ? s : defaultValue;
		public static bool HasKey(string key) => values.ContainsKey(key);
		public static void DeleteKey(string key) => values.Remove(key);
		public static void DeleteAll() => values.Clear();

		public static void Save()
		{
			if (path != null)
				File.WriteAllLines(path, values.Select(p => p.Key + "\t" + (p.Value switch
				{
					int i => "i" + i,
					float f => "f" + f.ToString("R", CultureInfo.InvariantCulture),
					_ => "s" + Convert.ToBase64String(Encoding.UTF8.GetBytes((string)p.Value))
				})));
		}

		public static void Load(string file)
		{
			path = file;
			values.Clear();
			if (!File.Exists(file))
				return;
			foreach (var line in File.ReadAllLines(file))
			{
				int tab = line.IndexOf('\t');
				string key = line.Substring(0, tab), v = line.Substring(tab + 2);
				values[key] = line[tab + 1] switch
				{
					'i' => int.Parse(v),
					'f' => float.Parse(v, CultureInfo.InvariantCulture),
					_ => (object)Encoding.UTF8.GetString(Convert.FromBase64String(v))
				};
			}
		}
	}

	/// <summary>Text assets come from the Resources folder of the output; other assets are registered by host/.</summary>
	public static class Resources
	{
		private static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

		public static void Add(string path, Object asset) => assets[path] = asset;

		public static T Load<T>(string path) where T : Object
		{
			if (assets.TryGetValue(path, out var asset))
				return asset as T;
			var dir = Path.Combine(AppContext.BaseDirectory, "Resources");
			var file = Directory.Exists(dir) ? Directory.GetFiles(dir, path + ".*").FirstOrDefault() : null;
			// Any file with a matching name is read as text, so a type other than TextAsset gives
			// null here, where Unity would load that asset from its Resources folders.
			return file == null ? null : new TextAsset(File.ReadAllText(file)) as T;
		}
	}

	public class TextAsset : Object
	{
		public TextAsset(string text) => this.text = text;
		public string text { get; }
	}

	public struct Vector2
	{
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
		public static Vector2 one => new Vector2(1f, 1f);
		public static Vector2 operator *(Vector2 v, float d) => new Vector2(v.x * d, v.y * d);
		public static float Distance(Vector2 a, Vector2 b) => (float)Math.Sqrt((a.x - b.x) * (a.x - b.x) + (a.y - b.y) * (a.y - b.y));

		public static Vector2 MoveTowards(Vector2 current, Vector2 target, float maxDistanceDelta)
		{
			float d = Distance(current, target);
			if (d <= maxDistanceDelta || d == 0f)
				return target;
			float k = maxDistanceDelta / d;
			return new Vector2(current.x + (target.x - current.x) * k, current.y + (target.y - current.y) * k);
		}

		public override string ToString() => string.Format(CultureInfo.InvariantCulture, "({0:0.##}, {1:0.##})", x, y);
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 one => new Vector3(1f, 1f, 1f);
		public static Vector3 forward => new Vector3(0f, 0f, 1f);
		public static Vector3 operator *(Vector3 v, float d) => new Vector3(v.x * d, v.y * d, v.z * d);
		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => a + new Vector3(b.x - a.x, b.y - a.y, b.z - a.z) * Mathf.Clamp01(t);
		public override string ToString() => string.Format(CultureInfo.InvariantCulture, "({0:0.##}, {1:0.##}, {2:0.##})", x, y, z);
	}

	public struct Color
	{
		public float r, g, b, a;
		public Color(float r, float g, float b, float a = 1f) { this.r = r; this.g = g; this.b = b; this.a = a; }

		public static Color Lerp(Color from, Color to, float t)
		{
			t = Mathf.Clamp01(t);
			return new Color(Mathf.Lerp(from.r, to.r, t), Mathf.Lerp(from.g, to.g, t), Mathf.Lerp(from.b, to.b, t), Mathf.Lerp(from.a, to.a, t));
		}

		public override string ToString() => string.Format(CultureInfo.InvariantCulture, "RGBA({0:0.##}, {1:0.##}, {2:0.##}, {3:0.##})", r, g, b, a);
	}

	public struct Rect
	{
		public float x, y, width, height;
		public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
	}

	public static class Mathf
	{
		public static float Sin(float f) => (float)Math.Sin(f);
		public static int Min(int a, int b) => a < b ? a : b;
		public static float Clamp01(float f) => f < 0f ? 0f : f > 1f ? 1f : f;
		public static float Lerp(float a, float b, float t) => a + (b - a) * Clamp01(t);
	}

	public static class Random
	{
		private static readonly System.Random generator = new System.Random();

		/// <summary>The upper bound is excluded, as in Unity's int overload.</summary>
		public static int Range(int min, int max) => max > min ? generator.Next(min, max) : min;
	}

	public class SerializeField : Attribute { }
	public class HideInInspector : Attribute { }
	public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
	public class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }
	public class ContextMenu : Attribute { public ContextMenu(string itemName) { } }

	public class AudioClip : Object { }

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public bool loop;
		public bool isPlaying { get; private set; }

		public void Play() => isPlaying = clip != null;
		public void Pause() => isPlaying = false;
		public void Stop() => isPlaying = false;
		/// <summary>Sound effects are not heard here.</summary>
		public void PlayOneShot(AudioClip clip) { }
	}

	public class Light : Behaviour
	{
		public Color color = new Color(1f, 1f, 1f);
	}

	public class Camera : Behaviour
	{
		public static Camera main => Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.enabled && c.gameObject.tag == "MainCamera");
	}

	public class Canvas : Behaviour
	{
		public int sortingOrder;
		public Camera worldCamera;
	}

	public class Texture2D : Object
	{
		public int width { get; }
		public int height { get; }

		/// <summary>Reads the size from a PNG header.</summary>
		internal Texture2D(byte[] png)
		{
			if (png.Length >= 24)
			{
				width = png[16] << 24 | png[17] << 16 | png[18] << 8 | png[19];
				height = png[20] << 24 | png[21] << 16 | png[22] << 8 | png[23];
			}
		}
	}

	public class Sprite : Object
	{
		/// <summary>
		/// The sprite keeps only the texture's name, ignores rect and pivot and holds no image,
		/// unlike Unity, whose sprite shows that part of the texture.
		/// </summary>
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite { name = texture.name };
	}

	public class WaitForSeconds
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) => this.seconds = seconds;
	}

	public class AsyncOperation
	{
		public bool isDone { get; internal set; }
	}

	/// <summary>A GET of a file:// or http(s) URL.</summary>
	public class WWW
	{
		private static readonly HttpClient http = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
		private readonly Task<byte[]> download;

		public WWW(string url)
		{
			this.url = url;
			try
			{
				download = url.StartsWith("file://")
					? Task.FromResult(File.ReadAllBytes(new Uri(url).LocalPath))
					: http.GetByteArrayAsync(url);
			}
			catch (Exception e)
			{
				download = Task.FromException<byte[]>(e);
			}
		}

		public string url { get; }
		public bool isDone => download.IsCompleted;
		public string error => download.IsFaulted ? download.Exception.InnerException.Message : null;
		private byte[] bytes => download.IsCompletedSuccessfully ? download.Result : new byte[0];
		public string text => Encoding.UTF8.GetString(bytes);
		/// <summary>
		/// Only a PNG's width and height are read, so any other format, or fewer than 24 bytes,
		/// gives a 0 by 0 texture, where Unity decodes PNG and JPG data into pixels.
		/// </summary>
		public Texture2D texture => new Texture2D(bytes) { name = Path.GetFileNameWithoutExtension(new Uri(url).AbsolutePath) };

		/// <summary>Form encoding: a space becomes '+'.</summary>
		public static string EscapeURL(string s) => System.Net.WebUtility.UrlEncode(s);
	}
}
