// Stand-in for the Unity engine: Time, read from the real clock at the start of each frame.
namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
    }
}
