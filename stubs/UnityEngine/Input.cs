// Stand-in for the Unity engine: Input with nothing held (text is typed through the player's commands).
namespace UnityEngine
{
    public enum KeyCode { Return = 13 }

    public static class Input
    {
        public static bool anyKey => false;
        public static bool GetKeyDown(KeyCode key) => false;
    }
}
