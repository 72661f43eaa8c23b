/*
 * Moves a first-person player with the keyboard and turns the body and camera with the mouse, with
 * footsteps that play while walking. Update reads input into shared fields (direction, rotation,
 * camRotation), and FixedUpdate applies them through the Rigidbody and the main camera. Both
 * methods do nothing while the player is dead, the pause menu is open, the lamp is paused or the
 * end zone is done. The static thePlayer gives other scripts access to the one player.
 */
using UnityEngine;

public class PlayerController : MonoBehaviour
{
    public Rigidbody rb;
    AudioSource auds;
    public float speed = 6f;
    public float verticalSensivity = 1f;
    public float horizontalSensivity = 1f;
    private Vector3 direction;
    private float rotation;
    private float camRotation;
    public bool dead;
    public bool ui;
    public static PlayerController thePlayer;
    private Lamp myLamp;

    private void Awake() {
        thePlayer = this;
    }

    // Start is called before the first frame update
    void Start()
    {
        rb = GetComponent<Rigidbody>();
        auds = GetComponent<AudioSource>();
        Cursor.lockState = CursorLockMode.Locked;
        Cursor.visible = false;

        myLamp = GetComponentInChildren<Lamp>();
    }

    // Update is called once per frame
    void Update()
    {
        // While any of these states hold, footsteps are paused and no new input is read, so
        // movement stops.
        if (dead || Pausemenu.instance.active || myLamp.paused || Endzone.instance.done) { auds.Pause(); return; }    //let go of the controls

        // Each axis scales a world-space unit vector, so pressing W alone gives a magnitude of
        // about 1, well above the 0.1 footstep threshold.
        direction = Input.GetAxis("Horizontal") * transform.right;  //sets side-to-side direction
        direction += Input.GetAxis("Vertical") * transform.forward; //sets Forward direction
        rotation = Input.GetAxis("Mouse X");    //prep character rotation
        // Pitch builds up across frames and is subtracted, so moving the mouse up gives a negative
        // angle about the right axis and tilts the view upward.
        camRotation -= Input.GetAxis("Mouse Y");    //prep camera rotation

        if (direction.magnitude > 0.1f && !auds.isPlaying && !Pausemenu.instance.active)
        {
            auds.Play();
        }
        else if (direction.magnitude <= 0.1f || Pausemenu.instance.active || myLamp.paused)
        {
            if (auds.isPlaying) { auds.Pause(); }
        }
    }

    private void FixedUpdate()
    {
        if (dead || Pausemenu.instance.active || myLamp.paused || Endzone.instance.done) return;
        rb.MovePosition(rb.position + direction * speed * Time.fixedDeltaTime);     //go direction
        transform.Rotate(new Vector3(0, rotation * SettingsData.instance.horizontalSensivity, 0));  //apply rotation
        // Pitch sets the camera's local rotation outright, so yaw from the body and pitch from the
        // camera never mix.
        Camera.main.transform.localRotation = Quaternion.AngleAxis(camRotation * SettingsData.instance.verticalSensivity, Vector3.right);
    }
}
