/*
 * Interactable that starts disabled; when interacted with, it unlocks and opens its Gate, hides
 * the key icon and disables itself.
 */
using UnityEngine;

public class CannyonGate : Interactable
{
    public static CannyonGate instance;
    public GameObject keyIcon;
    public Gate gate;
    private void Awake()
    {
        instance = this;
        OnInteract = OpenGate;
        gameObject.SetActive(false);
    }

    public void OpenGate()
    {
        gate.OpenLockErase();
        keyIcon.SetActive(false);
        this.gameObject.SetActive(false);
    }
}
