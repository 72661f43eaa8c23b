/*
 * Trigger zone that records whether a collider is inside and, once prompted, turns off the
 * player's lamp after a half-second delay, plays the voice clip and marks the level done.
 */
using UnityEngine;

public class Endzone : MonoBehaviour
{
    public static Endzone instance;
    public bool inside = false;
    public AudioSource VA;
	public AudioSource lampClick;
    public bool done = false;
    
    private void Awake()
    {
        instance = this;
    }
    private void OnTriggerEnter(Collider other)
    {
        if(!done)
        {
            this.inside = true;
        }
    }
    private void OnTriggerExit(Collider other) 
    {
        this.inside = false;
    }
    public void TurnOfLamp()
    {
		lampClick.Play();
        this.inside = false;
        // The method name string must match DoTurenOffLamp, and Lamp.BurnDown checks IsInvoking
        // with the same name.
        Invoke("DoTurenOffLamp", 0.5f);
        
    }
    
    public void DoTurenOffLamp()
    {
        PlayerController.thePlayer.GetComponentInChildren<Lamp>().TurnOffLamp();
        VA.Play();
        done = true;
    }
}
