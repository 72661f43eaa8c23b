/*
 * When picked up, the key shows its icon, plays its sound, marks itself as gotten and turns on the
 * canyon gate. Then it destroys itself.
 */
using UnityEngine;

public class key : Interactable
{
    public AudioSource keySound;
    public GameObject keyIcon;
    public static key instance;
    public bool gotten;

    private void Awake()
    {
        OnInteract = GetKey;
        instance = this;
    }

    void GetKey() {
        keyIcon.SetActive(true);
        keySound.Play();
        gotten = true;
        CannyonGate.instance.gameObject.SetActive(true);
        Destroy(gameObject);
    }
}
