/*
 * Escape opens and closes the settings screen and toggles between a free cursor and a locked one.
 * The brightness slider sets the scene's ambient light.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class Settings : MonoBehaviour
{
    public static Settings instance;
    public GameObject UI;
    bool active;
    public GameObject settingsScreen;
    public Slider brightnessslider;
    private void Awake()
    {
        instance = this;
    }
    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape)) { De_ActivateSettings(); }
    }

    public void De_ActivateSettings()
    {
        active = !active;
        settingsScreen.SetActive(active);

        // The cursor is freed only while the screen is open, so the player can use the sliders.
        Cursor.lockState = (active) ? CursorLockMode.None : CursorLockMode.Locked;
        Cursor.visible = active;
    }

    public void ChangeBrightness()
    {
        float newVal = brightnessslider.value;
        // The slider value becomes a flat grey, so 0.5 gives (0.5, 0.5, 0.5, 0.5).
        RenderSettings.ambientLight = new Color(newVal, newVal, newVal, newVal);

        Debug.Log(newVal + "" + RenderSettings.ambientLight);
    }
}
