/*
 * Plays the configured sound at this object's transform once, when it starts.
 */
using UnityEngine;

public class PlayOnStart : MonoBehaviour
{
    public string soundId;

    void Start ()
    {
        SoundsController.Play(soundId, transform);
    }
}
