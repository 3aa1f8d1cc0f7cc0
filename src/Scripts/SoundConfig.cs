using System.Collections.Generic;
using System;
using UnityEngine;

[Serializable]
public class SoundConfig
{
    public string id = string.Empty;
    public List<AudioClip> clips;
    [Range(0f, 1f)]
    public float volume = 1f;
    public float delay = default(float);
    public float pitch = default(float);
    public bool isLoop = default(bool);
    public bool isOnceTime = default(bool);
    public bool is3d = default(bool);
    public bool isEnviroment = default(bool);
    public SoundType type = SoundType.Single;
    public float distance = 25f;
    public string category = string.Empty;

    public SoundConfig(string category)
    {
        this.category = category;
        clips = new List<AudioClip>() { new AudioClip() };
    }
}
