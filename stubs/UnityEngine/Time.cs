// Stand-in for Unity's Time: simulated time advanced by the frame loop in fixed frame steps, no wall clock.
namespace UnityEngine
{
	/// <summary>
	/// smoothDeltaTime here returns the last frame's scaled step as it is, whereas Unity smooths it
	/// over recent frames.
	/// </summary>
	public static class Time
	{
		static float s_DeltaTime;
		static float s_Time;
		static float s_Realtime;
		internal static float s_FixedTime;
		internal static bool s_InFixed;

		public static float timeScale { get; set; } = 1f;
		public static float fixedDeltaTime { get; set; } = 0.02f;
		public static int frameCount { get; private set; }
		public static float deltaTime { get { return s_InFixed ? fixedDeltaTime : s_DeltaTime; } }
		public static float smoothDeltaTime { get { return s_DeltaTime; } }
		public static float unscaledDeltaTime { get { return StandIn.FrameTime; } }
		public static float time { get { return s_InFixed ? s_FixedTime : s_Time; } }
		public static float realtimeSinceStartup { get { return s_Realtime; } }

		internal static void BeginFrame(float step)
		{
			frameCount++;
			s_DeltaTime = step * timeScale;
			s_Time += s_DeltaTime;
			s_Realtime += step;
		}

		internal static void Reset()
		{
			s_DeltaTime = s_Time = s_FixedTime = s_Realtime = 0f;
			frameCount = 0;
			timeScale = 1f;
		}
	}
}
