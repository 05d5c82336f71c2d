using UnityEngine;

public class AudioPlayManager : MonoBehaviour
{
    public AudioClip[] allAudioClip;

    static AudioSource bgAudioSurce;//全局音源

    static AudioPlayManager audioPlayManagerInstance;
    public static AudioPlayManager GetAudioPlayManagerInstance
    {
        get { return audioPlayManagerInstance; }
    }

    public static AudioSource GetBgMusicAudio
    {
        get { return bgAudioSurce; }
    }
    void Start()
    {
        audioPlayManagerInstance = this;
        // The background source is static, so only the first instance to start looks it up by
        // child name; later instances reuse it.
        if (bgAudioSurce == null)
        {
            bgAudioSurce = transform.Find("BgMusicPlay").GetComponent<AudioSource>();
        }
        
    }
}
