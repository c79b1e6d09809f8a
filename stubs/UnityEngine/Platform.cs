// Stand-in for Unity's Time, Application, Screen, SystemInfo, Debug, JsonUtility and the script attributes:
// plain state that the game sets and reads back. Time advances only through Headless.RunFrame.
using System;
using System.IO;
using System.Reflection;
using System.Text;

namespace UnityEngine
{
	public static class Time
	{
		public static float time { get; private set; }
		public static float deltaTime { get; private set; }
		public static float unscaledTime { get; private set; }
		public static float unscaledDeltaTime { get; private set; }
		public static float realtimeSinceStartup { get; private set; }
		public static int frameCount { get; private set; }
		public static float timeScale { get; set; } = 1f;
		public static float fixedDeltaTime { get; set; } = 0.02f;

		internal static void Advance(float dt)
		{
			frameCount++;
			unscaledDeltaTime = dt;
			unscaledTime += dt;
			// Adds the simulated frame step, not wall-clock time, so realtimeSinceStartup always
			// equals unscaledTime, whereas in Unity it follows the real clock.
			realtimeSinceStartup += dt;
			// The step is not capped, whereas Unity limits deltaTime by Time.maximumDeltaTime:
			// with dt = 2 and timeScale 1, deltaTime is 2 here but about 0.33 by default in Unity.
			deltaTime = dt * timeScale;
			time += deltaTime;
		}

		internal static void ResetClock()
		{
			time = deltaTime = unscaledTime = unscaledDeltaTime = realtimeSinceStartup = 0f;
			frameCount = 0;
			timeScale = 1f;
		}
	}

	public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, LinuxEditor = 16 }

	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

	public enum SystemLanguage { English = 10, Spanish = 34, Unknown = 42 }

	public static class Application
	{
		static string dataPath;

		/// <summary>The game is an Android build.</summary>
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
		public static bool isEditor { get { return false; } }
		public static bool isPlaying { get { return true; } }
		public static string productName { get; set; } = "Idle Farm Tycoon";
		public static string identifier { get; set; } = "com.idlefarmtycoon.game";
		public static string version { get; set; } = "1.0";
		public static int targetFrameRate { get; set; } = -1;
		public static SystemLanguage systemLanguage { get { return SystemLanguage.English; } }
		public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;

		/// <summary>Where PlayerPrefs and the game's files are kept; the host or a test may point it elsewhere.</summary>
		public static string persistentDataPath
		{
			get
			{
				if (dataPath == null)
				{
					dataPath = Environment.GetEnvironmentVariable("IDLEFARM_DATA")
						?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "IdleFarmTycoon");
				}
				Directory.CreateDirectory(dataPath);
				return dataPath;
			}
			set
			{
				PlayerPrefs.Flush();
				dataPath = value;
				PlayerPrefs.Unload();
			}
		}

		public static string temporaryCachePath
		{
			get
			{
				string path = Path.Combine(persistentDataPath, "cache");
				Directory.CreateDirectory(path);
				return path;
			}
		}

		/// <summary>
		/// Only prints the URL to standard output, whereas Unity hands it to the device to open.
		/// </summary>
		public static void OpenURL(string url) { Console.WriteLine("[OpenURL] " + url); }

	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
		public const int SystemSetting = -2;
	}

	public static class Screen
	{
		public static int width { get; set; } = 1080;
		public static int height { get; set; } = 1920;
		public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
		public static Rect safeArea { get { return new Rect(0f, 0f, width, height); } }
		/// <summary>
		/// Stays fixed whatever width and height are set to, whereas Unity reports the device's own
		/// density.
		/// </summary>
		public static float dpi { get { return 420f; } }
	}

	public static class SystemInfo
	{
		static string deviceId;

		/// <summary>One id per data folder, as a device keeps its id.</summary>
		public static string deviceUniqueIdentifier
		{
			get
			{
				if (deviceId == null)
				{
					string file = Path.Combine(Application.persistentDataPath, "device-id");
					if (!File.Exists(file)) File.WriteAllText(file, Guid.NewGuid().ToString("N"));
					deviceId = File.ReadAllText(file).Trim();
				}
				return deviceId;
			}
		}

		internal static void Forget() { deviceId = null; }

		public static string deviceModel { get { return "Headless"; } }
		public static string operatingSystem { get { return "Android (headless stand-in)"; } }
	}

	public enum LogType { Error, Assert, Warning, Log, Exception }

	public static class Debug
	{
		/// <summary>Game log lines are hidden unless the host turns them on (errors and exceptions always show).</summary>
		public static bool ShowLogs { get; set; }

		public static void Log(object message) { if (ShowLogs) Console.Error.WriteLine("[Log] " + message); }
		public static void Log(object message, Object context) { Log(message); }
		public static void LogWarning(object message) { if (ShowLogs) Console.Error.WriteLine("[Warning] " + message); }
		public static void LogWarning(object message, Object context) { LogWarning(message); }
		public static void LogError(object message) { Console.Error.WriteLine("[Error] " + message); }
		public static void LogError(object message, Object context) { LogError(message); }
		public static void LogException(Exception exception) { Console.Error.WriteLine("[Exception] " + exception); }
	}

	/// <summary>Unity's JsonUtility: the public fields (and [SerializeField] ones) of a plain object as JSON.</summary>
	public static class JsonUtility
	{
		public static string ToJson(object obj)
		{
			if (obj == null) return "";
			StringBuilder sb = new StringBuilder("{");
			bool first = true;
			foreach (FieldInfo f in obj.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
			{
				if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null || f.IsDefined(typeof(NonSerializedAttribute), false)) continue;
				if (!first) sb.Append(',');
				first = false;
				sb.Append(System.Text.Json.JsonSerializer.Serialize(f.Name)).Append(':');
				object v = f.GetValue(obj);
				if (v is Enum) v = Convert.ToInt32(v);
				sb.Append(System.Text.Json.JsonSerializer.Serialize(v, f.FieldType.IsEnum ? typeof(int) : f.FieldType));
			}
			return sb.Append('}').ToString();
		}
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute { }

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class HideInInspector : Attribute { }

	[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
	public sealed class HeaderAttribute : Attribute
	{
		public HeaderAttribute(string header) { }
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ExecuteInEditMode : Attribute { }

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		public Type m_Type0, m_Type1, m_Type2;

		public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }

		public RequireComponent(Type requiredComponent, Type requiredComponent2) : this(requiredComponent) { m_Type1 = requiredComponent2; }
	}
}

namespace UnityEngine
{
	public struct Touch
	{
		public Vector2 position { get; set; }
	}

	/// <summary>Unity's Input: there is no touch screen here, so no finger is ever down.</summary>
	public static class Input
	{
		public static int touchCount { get { return 0; } }

		public static Touch GetTouch(int index) { throw new System.ArgumentException("Index out of bounds."); }
	}
}
