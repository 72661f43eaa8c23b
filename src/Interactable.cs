/*
 * Base component holding the interaction range, the prompt text and the callback Interactmanager
 * invokes.
 */
using UnityEngine;


public class Interactable : MonoBehaviour
{
    public float range;
    public string description;
    public delegate void callback_type();
    public callback_type OnInteract;
    
}
