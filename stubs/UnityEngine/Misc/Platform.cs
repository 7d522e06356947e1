// Stand-in for Unity (UnityEngine): the platform services the scripts touch (Social sign-in, the Android bridge, QualitySettings); this machine plays the device.
using System;
using System.Security.Cryptography;
using System.Text;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
	public interface ILocalUser
	{
		string userName { get; }
		void Authenticate(Action<bool> callback);
	}

	public interface ISocialPlatform
	{
		ILocalUser localUser { get; }
	}
}

namespace UnityEngine
{
	public static class Social
	{
		// No account service is signed in to here.
		sealed class LocalUser : ILocalUser
		{
			public string userName { get { return ""; } }
			public void Authenticate(Action<bool> callback) { callback(false); }
		}

		sealed class LocalPlatform : ISocialPlatform
		{
			readonly ILocalUser m_User = new LocalUser();
			public ILocalUser localUser { get { return m_User; } }
		}

		public static ISocialPlatform Active { get; set; } = new LocalPlatform();
		public static ILocalUser localUser { get { return Active.localUser; } }
	}

	public static class QualitySettings
	{
		public static int vSyncCount { get; set; } = 1;
	}

	public enum ConnectionTesterStatus { Undetermined = -1 }

	// The Java bridge of an Android player; the one lookup the scripts make, Settings.Secure's
	// "android_id", answers this machine's id (16 hex digits, the same on every run).
	public class AndroidJavaObject
	{
		protected readonly string m_Name;

		internal AndroidJavaObject(string name) { m_Name = name; }

		public T Call<T>(string methodName, params object[] args)
		{
			if (typeof(T) == typeof(AndroidJavaObject))
				return (T)(object)new AndroidJavaObject(m_Name + "." + methodName + "()");
			return default(T);
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }

		public T GetStatic<T>(string fieldName)
		{
			if (typeof(T) == typeof(AndroidJavaObject))
				return (T)(object)new AndroidJavaObject(m_Name + "." + fieldName);
			return default(T);
		}

		public T CallStatic<T>(string methodName, params object[] args)
		{
			if (m_Name == "android.provider.Settings$Secure" && methodName == "getString" && typeof(T) == typeof(string)
				&& args.Length == 2 && (args[1] as string) == "android_id")
				return (T)(object)DeviceId();
			return default(T);
		}

		static string DeviceId()
		{
			byte[] hash = SHA256.HashData(Encoding.UTF8.GetBytes(Environment.MachineName + "/" + Environment.UserName));
			return Convert.ToHexString(hash, 0, 8).ToLowerInvariant();
		}
	}

	public static class StackTraceUtility
	{
		// The managed call stack above the caller, one "Type:Method (ArgTypes)" line a frame, as Unity writes it.
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public static string ExtractStackTrace()
		{
			StringBuilder sb = new StringBuilder();
			foreach (System.Diagnostics.StackFrame frame in new System.Diagnostics.StackTrace(1).GetFrames())
			{
				System.Reflection.MethodBase m = frame.GetMethod();
				if (m == null || m.DeclaringType == null)
					continue;
				string[] args = Array.ConvertAll(m.GetParameters(), p => p.ParameterType.Name);
				sb.Append(m.DeclaringType.FullName).Append(':').Append(m.Name).Append(" (").Append(string.Join(",", args)).Append(")\n");
			}
			return sb.ToString();
		}
	}
}
