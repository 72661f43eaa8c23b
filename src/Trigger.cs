/*
 * Lever interaction: opens every linked gate through its cutscene, moves the lever to layer 1,
 * starts its animation and plays its sound.
 */
using System.Collections.Generic;
using UnityEngine;

public class Trigger : Interactable
{
    public List<Gate> relatedGates = new();
    public GameObject leverDefault;
    public GameObject leverPulled;
    // Start is called before the first frame update
    void Start()
    {
        OnInteract = ActivateGate;
    }

    void ActivateGate()
    {
        foreach (Gate gate in relatedGates)
        {
            gate.CutsceneOpen();
            gameObject.layer = 1;
            GetComponent<Lever>().run = true;
            GetComponent<AudioSource>().Play();
        }
    }
}
