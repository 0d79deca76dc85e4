/*
 * Keeps a list of audio clips, publishes the last-awoken instance statically, and finds a clip by
 * exact name, null when none matches.
 */
using System.Collections.Generic;
using UnityEngine;

public class AudioClipLoader : MonoBehaviour
{
    public static AudioClipLoader instance;
    public List<AudioClip> clips = new List<AudioClip>();

    void Awake()
    {
        instance = this;
    }

    public AudioClip GetAudioClip(string clipName)
    {
        return clips.Find(clip => clip.name == clipName);
    }
}
