/*
 * Plays a named clip from Resources/Sound on a pooled instance of a prefab loaded in the
 * constructor. It returns null when sound is disabled or the clip is not found.
 */
using FrameWork;
using UnityEngine;

public class SoundMgr : Singleton<SoundMgr>
{
    GameObject soundPrefab;

    public SoundMgr()
    {
        soundPrefab = Resources.Load<GameObject>("Prefabs/Effect/SoundPrefab");
    }

    public SoundPlay PlaySoundEffect(string name)
    {
        //检查音效开关
        if (!AccountData.enableSound)
            return null;

        AudioClip clip = Resources.Load<AudioClip>(string.Format("Sound/{0}", name));
        if (clip == null)
            return null;

        SoundPlay play = PoolMgr.Instance.GetGameObject(soundPrefab).GetComponent<SoundPlay>();
        play.PlayFx(clip, 1, false);
        return play;
    }
}
