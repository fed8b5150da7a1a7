// Stand-in for the Unity engine: Input; keys are held only in the frame after text is typed through the player's commands.
namespace UnityEngine
{
    public enum KeyCode { Return = 13 }

    public static class Input
    {
        public static int heldFrames;   // the player's `type` holds keys for the next frame, as typing does
        public static bool anyKey => heldFrames > 0;
        public static bool GetKeyDown(KeyCode key) => false;
    }
}
