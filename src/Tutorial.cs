/*
 * Shows a hint in a TextMeshPro label and clears it after messageDuration seconds. Each new
 * message replaces the old one and restarts the timer.
 */
using UnityEngine;
using TMPro;

public class Tutorial : MonoBehaviour
{
    TextMeshProUGUI Tutmsg;
    public static Tutorial instance;
    public float messageDuration = 10;
    [SerializeField]
    float dur;
    bool empty;
    private void Awake()
    {
        Tutmsg = GetComponent<TextMeshProUGUI>();
        dur = messageDuration;
        instance = this;
    }

    private void Update()
    {
        // reduce message time left
        if (dur > 0) { dur -= Time.deltaTime; }
        // The empty flag makes the text clear only once, not every frame.
        if (dur <= 0 && !empty)
        {
            Tutmsg.text = "";
            empty = true;
        }
    }

    public void EnqueueMessage(string text)
    {
        dur = messageDuration;
        empty = false;
        Tutmsg.text = text;
    }
}
