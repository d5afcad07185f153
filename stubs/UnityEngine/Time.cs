// Stand-in for the Unity engine: Time (set by Engine.RunFrame)
namespace UnityEngine
{
    public static class Time
    {
        private static float fixedDelta = 0.02f;

        public static float deltaTime { get; internal set; }

        // Seconds since the start, this frame included.
        public static float time { get; internal set; }

        public static float fixedDeltaTime
        {
            get { return fixedDelta; }
            internal set { fixedDelta = value; }
        }
    }
}
