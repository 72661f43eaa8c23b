/*
 * Menu button driven by pointer events. Hovering tints every child image and, optionally, the
 * studio camera background, shows a description and plays a sound; leaving resets these to white.
 * Pressing opens the URL and/or loads the configured scene, depending on which flags are set.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using TMPro;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class OwnButton : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IPointerDownHandler
{
    public TextMeshProUGUI descriptionText;
    public string description, url;

   
    public Color hovercolor;

    public Camera studioCam;

    private Image[] myImages;

    private AudioSource auds;
    /// <summary>
    /// Feature flags: cam tints studioCam, descr writes descriptionText, Link opens url and
    /// LoadScene loads sceneBuildIndex; they can be combined freely.
    /// </summary>
    public bool cam, descr, Link, LoadScene;

    public int sceneBuildIndex;

    // Start is called before the first frame update
    void Start()
    {
        // Cached once here, so images added later are not tinted.
        myImages = this.GetComponentsInChildren<Image>();
        auds = GetComponent<AudioSource>();
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        if (Link)
        {
            Application.OpenURL(url);
        }
        
        if (LoadScene)
        {
            SceneManager.LoadScene(sceneBuildIndex, LoadSceneMode.Single);
        }
    }

    public void OnPointerEnter(PointerEventData ped)
    {
        if (descr)
        {
            descriptionText.text = description;
        }

        foreach(Image i in myImages)
        {
            i.color = hovercolor;
        }

        if(cam)
        {
            studioCam.backgroundColor = hovercolor;
        }
        // Needs an AudioSource on the same object.
        auds.Play();
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        if (descr)
        {
            descriptionText.text = "";
        }

        foreach (Image i in myImages)
        {
            i.color = Color.white;
        }

        if (cam)
        {
            if(studioCam != null)
            {
                studioCam.backgroundColor = Color.white;
            }
        }
    }
}
