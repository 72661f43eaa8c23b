/*
 * Animates a gate between open and closed by interpolating each element between its open and
 * closed anchor transforms over duration seconds. Open and Close switch the state and set a start
 * time, and Update calls Move while a transition runs. The open and close flags let the inspector
 * or other code request a move on the next frame. CutsceneOpen wraps the opening in a timed camera
 * cutscene that hides the UI and pauses the lamp's burn, and OpenLockErase hides the lock and
 * opens the gate a second later.
 */
using System.Collections.Generic;
using UnityEngine;

public class Gate : MonoBehaviour
{
    /// <summary>
    /// gateElements, openAnchors and closedAnchors are matched by index, so each anchor list needs
    /// at least as many entries as gateElements.
    /// </summary>
    public List<Transform> gateElements = new List<Transform>();

    public List<Transform> openAnchors = new List<Transform>();
    public List<Transform> closedAnchors = new List<Transform>();

    public float duration = 2;

    public enum DoorState {open, closing, closed, opening};

    public DoorState myState = DoorState.open;

    private AudioSource gateSound;
    private float Starttime;

    private float progress;
    public bool close = false, open = false;
    public GameObject cam, Lock;

    public AudioSource KeyTurnSound;

    // Start is called before the first frame update
    void Start()
    {
        gateSound = GetComponent<AudioSource>();

    }

    // Update is called once per frame
    void Update()
    {
        if(myState == DoorState.closing||myState == DoorState.opening)
        {
            Move();
        }
        if(open)
        {
            open = false;
            Open();
        }
        if(close)
        {
            close = false;
            Close();
        }
    }

    public void Close()
    {
        if(myState == DoorState.open)
        {
            myState = DoorState.closing;
            Starttime = Time.time;
        }
        if(myState == DoorState.opening)
        {
            myState = DoorState.closing;
            // Reversing mid-move keeps the position continuous. With a duration of 2 and progress
            // 0.3 while opening, Starttime is set 1.4 s back, so closing resumes at progress 0.7,
            // the same spot.
            Starttime = Time.time - (1 - progress)*duration;
        }
        gateSound.Play();
    }

    public void Open()
    {
        if(myState == DoorState.closed)
        {
            myState = DoorState.opening;
            Starttime = Time.time;
        }
        if(myState == DoorState.closing)
        {
            myState = DoorState.opening;
            Starttime = Time.time - (1 - progress)*duration;
        }
        gateSound.Play();
    }

    void Move()
    {
        // Progress is derived from Starttime rather than accumulated, so it follows the scaled
        // Time.time.
        progress = (Time.time - Starttime)/duration;
        if(myState == DoorState.closing)
        {
            // Clamped to 1 so the final frame places the elements exactly on the target anchors.
            if(progress > 1)
            {
                progress = 1;
                myState = DoorState.closed;
            }

            for (int i = 0; i < gateElements.Count; i++)
            {
                Vector3 pos = Vector3.Lerp(openAnchors[i].position, closedAnchors[i].position, progress);
                Quaternion rot = Quaternion.Lerp(openAnchors[i].rotation, closedAnchors[i].rotation, progress);
                gateElements[i].position = pos;
                gateElements[i].rotation = rot;
            }
        }

        if(myState == DoorState.opening)
        {
            if(progress > 1)
            {
                progress = 1;
                myState = DoorState.open;
            }

            for (int i = 0; i < gateElements.Count; i++)
            {
                Vector3 pos = Vector3.Lerp(closedAnchors[i].position, openAnchors[i].position, progress);
                Quaternion rot = Quaternion.Lerp(closedAnchors[i].rotation, openAnchors[i].rotation, progress);
                gateElements[i].position = pos;
                gateElements[i].rotation = rot;
            }
        }
    }

    public void CutsceneOpen()
    {
        // Timeline: the cutscene starts 1 s after this call, the gate opens 0.5 s later, and the
        // cutscene ends 1 + duration s after its start, which is 0.5 s after the opening finishes.
        Invoke("CutsceneOpenStart", 1.0f);
    }

    void CutsceneOpenStart()
    {
        cam.SetActive(true);
        Pausemenu.instance.UI.SetActive(false);
        PlayerController.thePlayer.GetComponentInChildren<Lamp>().paused = true;
        Invoke("Open", 0.5f);
        Invoke("CutsceneOpenEnd", 1f+duration);
    }
    public void CutsceneOpenEnd()
    {
        cam.SetActive(false);
        Pausemenu.instance.UI.SetActive(true);
        PlayerController.thePlayer.GetComponentInChildren<Lamp>().paused = false;
    }

    public void OpenLockErase()
    {
        Lock.SetActive(false);
        KeyTurnSound.Play();
        // The gate opens 1 s after the key sound starts.
        Invoke("Open", 1);

    }
}
