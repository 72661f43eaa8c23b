/*
 * Main menu handlers that quit the game, load scene build index 1, and mirror the shared
 * SettingsData values to and from the sliders and the mute checkmark. UpdateSettings pushes the
 * stored values into the controls, and the Set methods write the control values back, with master
 * volume also applied to AudioListener immediately.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Mainmenu : MonoBehaviour
{
    
    public Slider masterVolumeSlider;

    public Slider horizSensSlider;
    public Slider vertSenseSlider;
    
    public GameObject checkMark;

    public void Quit()
    {
        Application.Quit();
    }

    public void LoadLevel()
    {
        SceneManager.LoadScene(1, LoadSceneMode.Single);
    }

    public void UpdateSettings()
    {
        masterVolumeSlider.value = SettingsData.instance.masterVolume;

        horizSensSlider.value = SettingsData.instance.horizontalSensivity;
        vertSenseSlider.value = SettingsData.instance.verticalSensivity;
        
        checkMark.SetActive(SettingsData.instance.muteMusic);
    }

    public void SetMasterVolume()
    {
        SettingsData.instance.masterVolume = masterVolumeSlider.value;
        AudioListener.volume = SettingsData.instance.masterVolume;
    }

    public void SetHorSens()
    {
        SettingsData.instance.horizontalSensivity = horizSensSlider.value;
    }

    public void SetVertSens()
    {
        SettingsData.instance.verticalSensivity = vertSenseSlider.value;
    }

    /// <summary>
    /// Toggles mute and pauses or resumes each source in MusicIndicator; MusicIndicator.instance
    /// must be set, since it is read here without a null check.
    /// </summary>
    public void Un_Mute()
    {
        SettingsData.instance.muteMusic = !SettingsData.instance.muteMusic;
        checkMark.SetActive(SettingsData.instance.muteMusic);
        foreach (var item in MusicIndicator.instance.MusicAuds)
        {
            if (SettingsData.instance.muteMusic)
            {
                item.Pause();
            }
            else
            {
                item.Play();
            }
        }
    }
}
