/*
 * Serializable settings for one sound entry, named by id and grouped by category.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

[Serializable]
public class SoundConfig
{
    public string id = string.Empty;
    public List<AudioClip> clips;
    /// <summary>
    /// Range makes the Inspector show volume as a slider from 0 to 1.
    /// </summary>
    [Range(0f, 1f)]
    public float volume = 1f;
    public float delay;
    public float pitch;
    public bool isLoop;
    public bool isOnceTime;
    public bool is3d;
    public bool isEnviroment;
    public SoundType type = SoundType.Single;
    public float distance = 25f;
    public string category = string.Empty;

    /// <summary>
    /// Sets only the category and gives clips one new AudioClip; other fields keep their defaults,
    /// such as volume 1 and distance 25.
    /// </summary>
    public SoundConfig(string category)
    {
        this.category = category;
        clips = new List<AudioClip>() { new AudioClip() };
    }
}
