/*
 * Publishes the latest started instance and a background-music AudioSource through static getters;
 * the source is looked up once on the "BgMusicPlay" child and then kept across instances.
 */
using UnityEngine;

public class AudioPlayManager : MonoBehaviour
{
    public AudioClip[] allAudioClip;

    static AudioSource bgAudioSource;//全局音源

    static AudioPlayManager audioPlayManagerInstance;
    public static AudioPlayManager GetAudioPlayManagerInstance
    {
        get { return audioPlayManagerInstance; }
    }

    public static AudioSource GetBgMusicAudio
    {
        get { return bgAudioSource; }
    }
    void Start()
    {
        audioPlayManagerInstance = this;
        if (bgAudioSource == null)
        {
            bgAudioSource = transform.Find("BgMusicPlay").GetComponent<AudioSource>();
        }
        
    }
}
