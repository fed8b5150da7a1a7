// Stand-in for the UMP video player component: keeps the path it is given and prints what it is told to play or stop.
using UnityEngine;

public class UniversalMediaPlayer : MonoBehaviour
{
    public string Path { get; set; } = "";

    public void Play() { Debug.Log("video: play " + Path); }
    public void Stop() { Debug.Log("video: stop " + Path); }
}
