// Stand-in for Unity (UnityEngine): Time, read from the simulated frame clock that EngineHost.Frame advances.
namespace UnityEngine
{
	public static class Time
	{
		// The clocks add up in double so that many frames of 1/30 s don't drift.
		internal static double s_Time;
		internal static double s_UnscaledTime;
		internal static float s_DeltaTime;
		internal static float s_UnscaledDeltaTime;
		internal static double s_LevelLoadTime;
		internal static int s_FrameCount;
		static float s_TimeScale = 1f;

		public static float time { get { return (float)s_Time; } }
		public static float deltaTime { get { return s_DeltaTime; } }
		public static float unscaledTime { get { return (float)s_UnscaledTime; } }
		public static float unscaledDeltaTime { get { return s_UnscaledDeltaTime; } }
		public static float realtimeSinceStartup { get { return (float)s_UnscaledTime; } }
		public static float timeSinceLevelLoad { get { return (float)(s_Time - s_LevelLoadTime); } }
		/// <summary>
		/// Here it is the frame time times timeScale and assignments are ignored; in Unity it is
		/// settable, 0.02 by default, and timeScale doesn't change it.
		/// </summary>
		public static float fixedDeltaTime { get { return EngineHost.FrameTime * s_TimeScale; } set { } }
		public static int frameCount { get { return s_FrameCount; } }

		public static float timeScale
		{
			get { return s_TimeScale; }
			set { s_TimeScale = value < 0f ? 0f : value; }
		}

		internal static void Advance(float frameTime)
		{
			s_FrameCount++;
			s_UnscaledDeltaTime = frameTime;
			s_DeltaTime = frameTime * s_TimeScale;
			s_UnscaledTime += (double)frameTime;
			s_Time += (double)frameTime * s_TimeScale;
		}

		internal static void ResetClock()
		{
			s_Time = 0f;
			s_UnscaledTime = 0f;
			s_DeltaTime = 0f;
			s_UnscaledDeltaTime = 0f;
			s_LevelLoadTime = 0f;
			s_FrameCount = 0;
			s_TimeScale = 1f;
		}
	}
}
