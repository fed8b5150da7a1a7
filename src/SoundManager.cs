using UnityEngine;

/// <summary>
/// Plays the game's sound effects through one AudioSource. clips is indexed by AudioList; it lives
/// in the login scene and is kept across scene loads.
/// </summary>
public class SoundManager : MonoBehaviour
{
    public static SoundManager instance;
    public static bool isMute;

    public AudioSource audioSource;
    public AudioClip[] clips;

    void Awake()
    {
        if (instance != null && instance != this)
        {
            Destroy(gameObject);
            return;
        }
        instance = this;
        DontDestroyOnLoad(gameObject);
    }

    public void Play(AudioList clip)
    {
        if (!isMute) audioSource.PlayOneShot(clips[(int)clip]);
    }
}
