/*
 * Each frame this casts a ray from the main camera against the interactable layers and shows the
 * hit Interactable's description when the hit lies within its range, running its callback on F.
 * Without such a target, the Endzone's lamp-off prompt takes over while the player is inside it;
 * otherwise the prompt is hidden.
 */
using UnityEngine;
using TMPro;

public class Interactmanager : MonoBehaviour
{
    public static Interactmanager instance;
    [HideInInspector]
    public bool dynamic = true;
    public GameObject interActionPrompt;
    public TextMeshProUGUI description;
    public LayerMask interactableLayers;
    private Interactable target;
    private void Awake() 
    {
        instance = this;    
    }
    // Update is called once per frame
    void Update()
    {
        RaycastHit hit = new RaycastHit();

        // Cleared every frame so a stale target never stays selected after the ray misses.
        target = null;
        if(Physics.Raycast(Camera.main.transform.position, Camera.main.transform.forward, out hit, Mathf.Infinity, interactableLayers))
        {
            target = hit.transform.gameObject.GetComponent<Interactable>();
        }
        // A null target short-circuits here, so hit.point is read only when the ray actually hit
        // something.
        if(target && target.range > Vector3.Distance(hit.point, Camera.main.transform.position))
        {
            description.text = target.description;
            interActionPrompt.SetActive(true);
            if(Input.GetKeyDown(KeyCode.F))
            {
                target.OnInteract.Invoke();
            }
        }
        else if (Endzone.instance.inside)
        {
            description.text = "F - Turn off Lamp";
            interActionPrompt.SetActive(true);
            if(Input.GetKeyDown(KeyCode.F))
            {
                Endzone.instance.TurnOfLamp();
            }
        }
        else
        {
            interActionPrompt.SetActive(false);
        }
    }
}
