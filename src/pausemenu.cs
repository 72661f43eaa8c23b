/*
 * In-level menu controller. Escape or Tab toggles the pause menu, which frees the cursor and sets
 * timeScale to 0, and its handlers sync the shared SettingsData with the sliders and the mute
 * checkmark. Each frame it also polls the player's dead flag and the Endzone's done flag, fading
 * in the game-over or win text and revealing that screen's buttons after 4 seconds. The retry and
 * title loads restore timeScale to 1.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using TMPro;

public class Pausemenu : MonoBehaviour
{
    public static Pausemenu instance;
    public float fadespeed = 1;
    
    public GameObject UI;
    public GameObject WinScreen;
    public GameObject GOScreen;
    
    public GameObject pauseMenu;

    public Slider masterVolumeSlider;

    public Slider horizSensSlider;
    public Slider vertSenseSlider;
    public GameObject checkMark;
    public TextMeshProUGUI goText, winText;

    public GameObject GOButtons;
    bool go = false;
    bool won = false;
    public GameObject WinButtons;

    public bool active = false;


    void Awake()
    {
        instance = this;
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

    public void Un_Mute()
    {
        SettingsData.instance.muteMusic = !SettingsData.instance.muteMusic;
        checkMark.SetActive(SettingsData.instance.muteMusic);
        // Skips the music sources when no MusicIndicator instance is set.
        if(MusicIndicator.instance != null)
        {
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

    public void Gameoverfade()
    {
        GOScreen.SetActive(true);
        Color c = goText.color;
        // Called every frame while dead; alpha rises by fadespeed per second, so with a fadespeed
        // of 1 the text becomes opaque after about a second.
        c.a += Time.deltaTime * fadespeed;
        goText.color = c;
        // The go latch schedules the button reveal once rather than every frame.
        if(!go)
        {
            // Invoke uses scaled time, so this 4 s delay stalls while timeScale is 0.
            Invoke("ActivateGOButtons", 4f);
        }
        go = true;
    }

    public void WinFade()
    {
        WinScreen.SetActive(true);
        Color c = winText.color;
        c.a += Time.deltaTime * fadespeed;
        winText.color = c;
        // The won latch, like go, schedules the win buttons only once.
        if(!won)
        {
            Invoke("ActivateWinButtons", 4f);
        }
        won = true;
    }

    public void ActivateGOButtons()
    {
        GOButtons.SetActive(true);
        Cursor.lockState = CursorLockMode.None;
        Cursor.visible = true;
    }
    public void ActivateWinButtons()
    {
        WinButtons.SetActive(true);
        Cursor.lockState = CursorLockMode.None;
        Cursor.visible = true;
    }
    public void QuitToTitle()
    {
        SceneManager.LoadScene(0, LoadSceneMode.Single);
        // Restores normal time so the loaded scene does not start frozen by a pause; the non-async
        // load completes after this call, so the order does not matter.
        Time.timeScale = 1;
    }
    public void TryAgain()
    {
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex, LoadSceneMode.Single);
        // Relocks the cursor that the end screens freed.
        Cursor.lockState = CursorLockMode.Locked;
        Cursor.visible = false;
        Time.timeScale = 1;
    }
    
    // Update is called once per frame
    void Update()
    {
        if(Input.GetKeyDown(KeyCode.Escape) || Input.GetKeyDown(KeyCode.Tab))
        {
            De_ActivateSettings();
        }
        // Both checks run every frame, so each fade keeps advancing for as long as its flag stays
        // set.
        if(PlayerController.thePlayer.dead)
        {
            Gameoverfade();
        }
        if(Endzone.instance.done)
        {
            WinFade();
        }

    }

    public void De_ActivateSettings()
    {
        // A single toggle both opens and closes the menu: active drives the menu object and cursor
        // state, and timeScale 0 freezes gameplay, while Lamp.BurnDown also reads active to stop
        // the burn.
        active = !active;
        pauseMenu.SetActive(active);
        Cursor.lockState = (!active ? CursorLockMode.Locked : CursorLockMode.None);
        Cursor.visible = active;
        Time.timeScale = active ? 0 : 1;
    }
}
