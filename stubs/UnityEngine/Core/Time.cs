// Engine stand-in: UnityEngine.Time (one frame = 0.02 s unscaled, scaled by timeScale).
namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get { return Engine.s_DeltaTime; } }
        public static float unscaledDeltaTime { get { return Engine.s_UnscaledDeltaTime; } }
        public static float fixedDeltaTime { get { return Engine.FixedDeltaTime; } }
        public static float time { get { return (float)Engine.s_Time; } }
        public static float realtimeSinceStartup { get { return (float)Engine.s_UnscaledTime; } }
        public static int frameCount { get { return Engine.s_FrameCount; } }
        public static float timeScale
        {
            get { return Engine.s_TimeScale; }
            set { Engine.s_TimeScale = value < 0 ? 0 : value; }
        }
    }
}
