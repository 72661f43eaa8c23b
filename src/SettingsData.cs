/*
 * Keeps player settings alive across scene loads as a single persistent object and applies volume
 * and music muting each time a scene starts.
 */
using UnityEngine;

public class SettingsData : MonoBehaviour
{
    public static SettingsData instance;
    public float horizontalSensivity;
    public float verticalSensivity;
    public float masterVolume;
    public bool muteMusic;
    void Start()
    {
        // A duplicate from a newly loaded scene makes the kept instance reapply its values and
        // then removes itself.
        if (instance != null) { instance.SceneActivation(); Destroy(gameObject); }
        else { DontDestroyOnLoad(gameObject); instance = this; instance.SceneActivation(); }
    }

    public void SceneActivation()
    {
        AudioListener.volume = masterVolume;

        if (MusicIndicator.instance != null)
        {
            foreach (AudioSource a in MusicIndicator.instance.MusicAuds)
            {
                if (muteMusic) { a.Pause(); }
                else { a.Play(); }
            }
        }
    }
}
