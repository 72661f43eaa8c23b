/*
 * Static-instance list of the music sources that the mute toggles pause or resume.
 */
using System.Collections.Generic;
using UnityEngine;

public class MusicIndicator : MonoBehaviour
{
    public static MusicIndicator instance;
    public List<AudioSource> MusicAuds = new List<AudioSource>();
    private void Awake() {
        instance = this;
    }
    
}
