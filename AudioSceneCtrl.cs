/*
 * Holds one scene's environment source, which AudioController returns for AudioName.env.
 */
using UnityEngine;

public class AudioSceneCtrl : MonoInstance<AudioSceneCtrl>
{
	public AudioSource envAudio;

    public AudioSceneCtrl GetInstance()
    {
        return instance;
    }
}
