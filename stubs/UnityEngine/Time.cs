// Stand-in of the Unity engine: Time, simulated: each frame (EngineHost.Step) is one fixed step of 0.02 s of scaled time.
namespace UnityEngine
{
	public static class Time
	{
		internal static double t;
		internal static bool inFixedStep;

		public static float time { get { return (float)t; } }
		/// <summary>Scaled frame time; the fixed step inside FixedUpdate.</summary>
		public static float deltaTime { get { return inFixedStep ? fixedDeltaTime : fixedDeltaTime * timeScale; } }
		public static float fixedDeltaTime { get { return 0.02f; } }
		public static int frameCount { get; internal set; }
		/// <summary>0 stops time, FixedUpdate and physics; Update and OnGUI go on.</summary>
		public static float timeScale = 1;
	}
}
