// Stand-in for Unity's engine types (UnityEngine): Debug, PlayerPrefs, Settings, Input, Screen, enums, textures, WWWForm and small structs.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace UnityEngine
{
	// Prints to standard output, as the host shows the log.
	public static class Debug
	{
		static void Write(object message)
		{
			Console.Out.WriteLine(message == null ? "Null" : message.ToString());
		}

		public static void Log(object message) { Write(message); }
		public static void LogError(object message) { Write(message); }
	}

	// Where the stand-ins keep their files, and the device language.
	// A value set here wins; otherwise the environment (GAME_DATA, GAME_LANGUAGE, GAME_NO_SIGNIN) is read at each use.
	public static class Settings
	{
		static string _dataFolder;
		static SystemLanguage? _language;

		// Created on demand. Setting null goes back to GAME_DATA / "./data".
		public static string DataFolder
		{
			get
			{
				string folder = _dataFolder;
				if (string.IsNullOrEmpty(folder)) folder = Environment.GetEnvironmentVariable("GAME_DATA");
				if (string.IsNullOrEmpty(folder)) folder = "./data";
				Directory.CreateDirectory(folder);
				return folder;
			}
			set { _dataFolder = value; }
		}

		// GAME_LANGUAGE holds a SystemLanguage name (case ignored); English when unset or unknown.
		public static SystemLanguage Language
		{
			get
			{
				if (_language.HasValue) return _language.Value;
				string env = Environment.GetEnvironmentVariable("GAME_LANGUAGE");
				SystemLanguage lang;
				if (!string.IsNullOrEmpty(env) && Enum.TryParse(env.Trim(), true, out lang) && Enum.IsDefined(typeof(SystemLanguage), lang))
					return lang;
				return SystemLanguage.English;
			}
			set { _language = value; }
		}

		// GAME_NO_SIGNIN set to anything: Play Games refuses sign-in (the game saves locally).
		public static bool NoSignIn { get { return !string.IsNullOrEmpty(Environment.GetEnvironmentVariable("GAME_NO_SIGNIN")); } }
	}

	// Kept in <Settings.DataFolder>/playerprefs.txt: loaded on first use (and again when the data
	// folder changes or after Reload), written on Save and on every Set/Delete.
	// File lines: kind(i/f/s) TAB key TAB value, with \\ \t \n \r escaped.
	public static class PlayerPrefs
	{
		const string FileName = "playerprefs.txt";

		static Dictionary<string, object> _values;
		static string _loadedPath;

		static string FilePath { get { return Path.GetFullPath(Path.Combine(Settings.DataFolder, FileName)); } }

		static Dictionary<string, object> Values
		{
			get
			{
				string path = FilePath;
				if (_values == null || _loadedPath != path) Load(path);
				return _values;
			}
		}

		// For Host.Boot: forget what is in memory; the next call reads the file again.
		internal static void Reload()
		{
			_values = null;
			_loadedPath = null;
		}

		static void Load(string path)
		{
			_values = new Dictionary<string, object>();
			_loadedPath = path;
			if (!File.Exists(path)) return;
			foreach (string line in File.ReadAllLines(path, Encoding.UTF8))
			{
				string[] parts = line.Split('\t');
				if (parts.Length != 3) continue;
				string key = Unescape(parts[1]);
				string raw = Unescape(parts[2]);
				int i;
				float f;
				switch (parts[0])
				{
					case "i":
						if (int.TryParse(raw, NumberStyles.Integer, CultureInfo.InvariantCulture, out i)) _values[key] = i;
						break;
					case "f":
						if (float.TryParse(raw, NumberStyles.Float, CultureInfo.InvariantCulture, out f)) _values[key] = f;
						break;
					case "s":
						_values[key] = raw;
						break;
				}
			}
		}

		public static void Save()
		{
			Dictionary<string, object> values = Values;
			StringBuilder sb = new StringBuilder();
			foreach (KeyValuePair<string, object> kv in values)
			{
				string kind, raw;
				if (kv.Value is int) { kind = "i"; raw = ((int)kv.Value).ToString(CultureInfo.InvariantCulture); }
				else if (kv.Value is float) { kind = "f"; raw = ((float)kv.Value).ToString("R", CultureInfo.InvariantCulture); }
				else { kind = "s"; raw = (string)kv.Value; }
				sb.Append(kind).Append('\t').Append(Escape(kv.Key)).Append('\t').Append(Escape(raw)).Append('\n');
			}
			string tmp = _loadedPath + ".tmp";
			File.WriteAllText(tmp, sb.ToString(), new UTF8Encoding(false));
			File.Move(tmp, _loadedPath, true);
		}

		static string Escape(string s)
		{
			return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
		}

		static string Unescape(string s)
		{
			if (s.IndexOf('\\') < 0) return s;
			StringBuilder sb = new StringBuilder(s.Length);
			for (int i = 0; i < s.Length; i++)
			{
				char c = s[i];
				if (c == '\\' && i + 1 < s.Length)
				{
					char n = s[++i];
					sb.Append(n == 't' ? '\t' : n == 'n' ? '\n' : n == 'r' ? '\r' : n);
				}
				else sb.Append(c);
			}
			return sb.ToString();
		}

		static void Set(string key, object value)
		{
			Values[key] = value;
			Save();
		}

		public static void SetString(string key, string value) { Set(key, value ?? string.Empty); }

		// A key stored with another type gives the default, as in Unity.
		public static int GetInt(string key, int defaultValue)
		{
			object v;
			return Values.TryGetValue(key, out v) && v is int ? (int)v : defaultValue;
		}
		public static string GetString(string key, string defaultValue)
		{
			object v;
			return Values.TryGetValue(key, out v) && v is string ? (string)v : defaultValue;
		}

		public static bool HasKey(string key) { return Values.ContainsKey(key); }
	}

	// What the host set for the current frame. Host side (internal):
	//   SetKey(KeyCode key, bool down)  key pressed/released: a press sets GetKeyDown until EndFrame.
	//   SetMouse(bool down, Vector3 position, int button = 0)
	//                                   moves the pointer; button pressed/released likewise
	//                                   (GetMouseButton/Down/Up).
	//   SetMousePosition(Vector3 position)  moves the pointer only.
	//   EndFrame()                      call after each frame's Update: turns the Down/Up edges off.
	//   Clear()                         everything released, edges off, pointer at (0,0,0).
	// Typical: SetKey(k, true); run frame; EndFrame(); SetKey(k, false); run frame; EndFrame().
	public static class Input
	{
		static readonly HashSet<KeyCode> _held = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> _down = new HashSet<KeyCode>();
		static readonly bool[] _mouseHeld = new bool[3];
		static readonly bool[] _mouseDown = new bool[3];
		static readonly bool[] _mouseUp = new bool[3];
		static Vector3 _mousePosition;

		public static Vector3 mousePosition { get { return _mousePosition; } }

		public static bool GetKeyDown(KeyCode key) { return _down.Contains(key); }

		public static bool GetMouseButton(int button) { return button >= 0 && button < 3 && _mouseHeld[button]; }
		public static bool GetMouseButtonDown(int button) { return button >= 0 && button < 3 && _mouseDown[button]; }
		public static bool GetMouseButtonUp(int button) { return button >= 0 && button < 3 && _mouseUp[button]; }

		internal static void SetKey(KeyCode key, bool down)
		{
			if (down)
			{
				if (_held.Add(key)) _down.Add(key);
			}
			else _held.Remove(key);
		}

		internal static void SetMouse(bool down, Vector3 position, int button = 0)
		{
			_mousePosition = position;
			if (_mouseHeld[button] == down) return;
			_mouseHeld[button] = down;
			if (down) _mouseDown[button] = true;
			else _mouseUp[button] = true;
		}

		internal static void SetMousePosition(Vector3 position) { _mousePosition = position; }

		internal static void EndFrame()
		{
			_down.Clear();
			for (int i = 0; i < 3; i++) { _mouseDown[i] = false; _mouseUp[i] = false; }
		}

		internal static void Clear()
		{
			_held.Clear();
			EndFrame();
			for (int i = 0; i < 3; i++) _mouseHeld[i] = false;
			_mousePosition = Vector3.zero;
		}
	}

	// Unity's numbers for the keys named here.
	public enum KeyCode
	{
		Escape = 27,
	}

	// A 720x1280 portrait phone.
	public static class Screen
	{
		static int _width = 720;
		static int _height = 1280;

		public static int width { get { return _width; } internal set { _width = value; } }
		public static int height { get { return _height; } internal set { _height = value; } }
		public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
		public const int SystemSetting = -2;
	}

	// Unity's values.
	public enum SystemLanguage
	{
		Chinese = 6, English = 10, French = 14, Indonesian = 20, Italian = 21, Japanese = 22, Korean = 23,
		Russian = 30, Spanish = 34, Thai = 36, Vietnamese = 39,
	}

	// Unity's values.
	public enum RuntimePlatform
	{
		Android = 11,
	}

	public enum TextureFormat
	{
		RGB24 = 3,
	}

	public enum ForceMode2D
	{
		Force = 0,
		Impulse = 1,
	}

	[Flags]
	public enum RigidbodyConstraints
	{
		None = 0,
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class HideInInspector : Attribute
	{
	}

	// No pixels are kept: there is no renderer, so every texture is blank (black).
	public class Texture : Object
	{
		public int width { get; protected set; }
		public int height { get; protected set; }
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height, TextureFormat format, bool mipmap)
		{
			this.width = width;
			this.height = height;
		}

		public void ReadPixels(Rect source, int destX, int destY) { }
		public void Apply() { }

		// A valid PNG of the texture's size, all pixels black (RGB24, opaque).
		public byte[] EncodeToPNG()
		{
			MemoryStream png = new MemoryStream();
			png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);

			byte[] ihdr = new byte[13];
			PutInt(ihdr, 0, width);
			PutInt(ihdr, 4, height);
			ihdr[8] = 8;                   // bit depth
			ihdr[9] = 2;                   // colour type: RGB
			WriteChunk(png, "IHDR", ihdr);

			MemoryStream data = new MemoryStream();
			using (ZLibStream z = new ZLibStream(data, CompressionLevel.Fastest, true))
			{
				byte[] row = new byte[1 + width * 3]; // filter byte 0, then pixels
				for (int yy = 0; yy < height; yy++) z.Write(row, 0, row.Length);
			}
			WriteChunk(png, "IDAT", data.ToArray());
			WriteChunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}

		static void PutInt(byte[] b, int at, int v)
		{
			b[at] = (byte)(v >> 24); b[at + 1] = (byte)(v >> 16); b[at + 2] = (byte)(v >> 8); b[at + 3] = (byte)v;
		}

		static void WriteChunk(Stream s, string type, byte[] body)
		{
			byte[] head = new byte[8];
			PutInt(head, 0, body.Length);
			for (int i = 0; i < 4; i++) head[4 + i] = (byte)type[i];
			s.Write(head, 0, 8);
			s.Write(body, 0, body.Length);
			uint crc = Crc(Crc(0xFFFFFFFFu, head, 4, 4), body, 0, body.Length) ^ 0xFFFFFFFFu;
			byte[] tail = new byte[4];
			PutInt(tail, 0, (int)crc);
			s.Write(tail, 0, 4);
		}

		static uint[] _crcTable;

		static uint Crc(uint crc, byte[] b, int offset, int count)
		{
			if (_crcTable == null)
			{
				uint[] t = new uint[256];
				for (uint n = 0; n < 256; n++)
				{
					uint c = n;
					for (int k = 0; k < 8; k++) c = (c & 1) != 0 ? 0xEDB88320u ^ (c >> 1) : c >> 1;
					t[n] = c;
				}
				_crcTable = t;
			}
			for (int i = offset; i < offset + count; i++) crc = _crcTable[(crc ^ b[i]) & 0xFF] ^ (crc >> 8);
			return crc;
		}
	}

	public class RenderTexture : Texture
	{
		public RenderTexture(int width, int height, int depth)
		{
			this.width = width;
			this.height = height;
		}

		// The texture ReadPixels would read from.
		public static RenderTexture active { get; set; }
	}

	public class Sprite : Object
	{
		public Texture2D texture { get; private set; }
		public Rect rect { get; private set; }
		public Vector2 pivot { get; private set; }

		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
		{
			Sprite s = new Sprite();
			s.texture = texture;
			s.rect = rect;
			s.pivot = pivot;
			return s;
		}
	}

	// Keeps what is added so the Facebook stand-in can read the post: fields and binaryData, by name.
	public class WWWForm
	{
		internal readonly Dictionary<string, string> fields = new Dictionary<string, string>();
		internal readonly Dictionary<string, byte[]> binaryData = new Dictionary<string, byte[]>();

		public void AddField(string fieldName, string value) { fields[fieldName] = value; }
		public void AddBinaryData(string fieldName, byte[] contents, string fileName = null, string mimeType = null)
		{
			binaryData[fieldName] = contents;
		}
	}

	public static class AndroidJNI
	{
		public static int AttachCurrentThread() { return 0; }
	}

	// Host.Land sets normal (0,1) for a top contact.
	public struct ContactPoint2D
	{
		internal ContactPoint2D(Vector2 point, Vector2 normal) : this()
		{
			this.point = point;
			this.normal = normal;
		}

		public Vector2 point { get; internal set; }
		public Vector2 normal { get; internal set; }
	}

	public struct Ray
	{
		Vector3 _origin;
		Vector3 _direction;

		public Ray(Vector3 origin, Vector3 direction)
		{
			_origin = origin;
			_direction = direction.normalized;
		}

		public Vector3 origin { get { return _origin; } set { _origin = value; } }
		public Vector3 direction { get { return _direction; } set { _direction = value.normalized; } }

		public override string ToString()
		{
			return string.Format("Origin: {0}, Dir: {1}", _origin, _direction);
		}
	}

	// Filled by Physics.Raycast (set collider, point, distance; transform is the collider's).
	public struct RaycastHit
	{
		public Collider collider { get; internal set; }
		public Vector3 point { get; internal set; }
		public Vector3 normal { get; internal set; }
		public float distance { get; internal set; }
	}
}
