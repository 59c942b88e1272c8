// Stand-in for the game engine's device side: Application, Screen, Shader, Camera, Debug, the
// speaker (AudioSource prints what plays) and the Android activity (finish ends the program).
using System;
using System.IO;

namespace UnityEngine
{
	public enum RuntimePlatform
	{
		LinuxPlayer,
		Android,
		IPhonePlayer
	}

	public static class Application
	{
		/// <summary>
		/// This is always LinuxPlayer in this stub, whatever the machine, whereas Unity reports the
		/// platform that is actually running.
		/// </summary>
		public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }

		public static string dataPath { get { return AppContext.BaseDirectory; } }

		/// <summary>Where saved progress is kept; the host sets it (default: save/ beside the program).</summary>
		public static string persistentDataPath { get; set; } = Path.Combine(AppContext.BaseDirectory, "save");

		public static int targetFrameRate { get; set; }

		public static void OpenURL(string url) { Console.WriteLine("[open] " + url); }
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
	}

	public static class Screen
	{
		public static int sleepTimeout { get; set; }
	}

	public static class Shader
	{
		/// <summary>
		/// Both setters do nothing in this stub, whereas Unity stores the value for every shader to
		/// read.
		/// </summary>
		public static void SetGlobalTexture(string propertyName, Texture value) { }

		public static void SetGlobalFloat(string propertyName, float value) { }
	}

	public class Camera : Behaviour
	{
		public Color backgroundColor;

		public static Camera main
		{
			get { return Engine.ActiveObjects().Find(go => go.tag == "MainCamera")?.GetComponent<Camera>(); }
		}
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }

		public static void LogError(object message) { Console.WriteLine("Error: " + message); }
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		public float volume = 1f;
		public bool isPlaying { get; private set; }

		public void Play()
		{
			isPlaying = true;
			Console.WriteLine("[music] " + clip.name + " playing");
		}

		public void Stop()
		{
			if (isPlaying) Console.WriteLine("[music] stopped");
			isPlaying = false;
		}

		public void PlayOneShot(AudioClip sound) { Console.WriteLine("[sound] " + sound.name); }
	}

	public class AndroidJavaObject
	{
		public T Call<T>(string methodName, params object[] args)
		{
			Console.WriteLine("[activity] " + methodName);
			return methodName == "moveTaskToBack" ? (T)(object)true : default(T);
		}

		public void Call(string methodName, params object[] args)
		{
			Console.WriteLine("[activity] " + methodName);
			if (methodName == "finish") Engine.quit = true;
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className)
		{
		}

		public T GetStatic<T>(string fieldName) where T : AndroidJavaObject, new() { return new T(); }
	}
}
