/*
 * Plays hoverSound once whenever the pointer enters this UI element.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using TMPro;
using UnityEngine.SceneManagement;

public class clicksound : MonoBehaviour, IPointerEnterHandler
{
    public AudioSource auds;
    public AudioClip hoverSound;
    
    public void OnPointerEnter(PointerEventData ped) {
       // PlayOneShot lets quick repeated hovers overlap.
       auds.PlayOneShot(hoverSound);
    }
}
