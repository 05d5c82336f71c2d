/*
 * Pooled sound player. PlayFx sets up the AudioSource and, for non-looping clips, schedules
 * OnFxPlayFinish after the clip length to stop playback and return the object to PoolMgr. Stop
 * cancels that schedule and finishes at once, and haveFinish keeps the return from happening twice
 * per play.
 */
using UnityEngine;

using FrameWork;

/// <summary>
/// 音效播放类
/// </summary>
public class SoundPlay : MonoBehaviour
{
    [HideInInspector]
    public AudioSource mAudioPlayer;
    private string clipName;
    private bool haveFinish;

    void Awake()
    {
        mAudioPlayer = GetComponent<AudioSource>();
    }

    public void PlayFx(AudioClip clip, float volume = 1.0f, bool loop = false)
    {
        if (clip != null)
        {
            clipName = clip.name;
            haveFinish = false;
            mAudioPlayer.volume = volume;
            mAudioPlayer.loop = loop;
            mAudioPlayer.clip = clip;
            mAudioPlayer.Play();
            if (!loop)
                Invoke("OnFxPlayFinish", clip.length);
        }
        else
        {
            // A null clip sends the player straight back to the pool.
            MonoSingleton<PoolMgr>.Instance.ReuseGameObject(gameObject);
        }
    }

    public void Stop()
    {
        mAudioPlayer.Stop();
        CancelInvoke("OnFxPlayFinish");
        OnFxPlayFinish();
    }

    void OnFxPlayFinish()
    {
        if (haveFinish) return;

        mAudioPlayer.Stop();
        MonoSingleton<PoolMgr>.Instance.ReuseGameObject(gameObject);
        haveFinish = true;
    }

}
