// Stand-in for UnityEngine.Time (Unity engine): game time advanced by the player loop one frame at a time; realtimeSinceStartup is
// the wall clock since start.
using System.Diagnostics;

namespace UnityEngine
{
    public static class Time
    {
        static readonly Stopwatch clock = Stopwatch.StartNew();

        public static float time { get; private set; }

        public static float deltaTime { get; private set; }

        // No time scale here, so the unscaled step is the step.
        public static float unscaledDeltaTime
        {
            get { return deltaTime; }
        }

        public static int frameCount { get; private set; }

        public static float realtimeSinceStartup
        {
            get { return (float)clock.Elapsed.TotalSeconds; }
        }

        internal static void Advance(float seconds)
        {
            frameCount++;
            deltaTime = seconds;
            time += deltaTime;
        }
    }
}
