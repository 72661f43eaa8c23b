/*
 * Makes a puzzle statue that turns a quarter step on each interaction, cycling NORTH, EAST, SOUTH,
 * WEST. The hidden directionanchor jumps at once, and the visible statue rotates toward it.
 * IsCorrect compares the current direction with the target.
 */
using UnityEngine;

public class Statue : Interactable
{
    public Direction setDirection;
    public Direction targetDirection;
    public Transform directionanchor;
    public Transform statue;
    public float turnspeed;
    AudioSource auds;
    Quaternion targetRotation;

    public bool hardmode;
    public GameObject NorthStat;
    public GameObject SouthStat;
    public GameObject EastStat;
    public GameObject WestStat;
    public enum Direction
    {
        NORTH,
        EAST,
        SOUTH,
        WEST,
    }
    // Start is called before the first frame update
    void Start()
    {
        targetRotation = transform.rotation;
        OnInteract = Turn;
        auds = GetComponent<AudioSource>();

        if (hardmode)
        {
            int randomDirection = -1;
            // The loop re-rolls until the result differs from the starting direction, so the
            // hard-mode puzzle is never already solved.
            while (randomDirection < 0 || randomDirection == (int)setDirection) { randomDirection = Random.Range(0, 4); }
            targetDirection = (Direction)randomDirection;

            switch (targetDirection)
            {
                case Direction.NORTH:
                    NorthStat.SetActive(true);
                    break;
                case Direction.EAST:
                    EastStat.SetActive(true);
                    break;
                case Direction.SOUTH:
                    SouthStat.SetActive(true);
                    break;
                case Direction.WEST:
                    WestStat.SetActive(true);
                    break;
            }
        }
    }


    public void Turn()
    {
        setDirection = setDirection + 1;
        // Stepping past WEST wraps back to NORTH.
        if (setDirection > Direction.WEST) { setDirection = Direction.NORTH; }
        directionanchor.Rotate(0, 0, 90);
        auds.Play();
    }

    // Update is called once per frame
    void Update()
    {
        if(Quaternion.Angle(directionanchor.rotation, statue.rotation) > 0.3f)
        {
            // The statue only turns in the positive z direction at turnspeed degrees per second,
            // never past the anchor, and stops once it is within 0.3 degrees of it.
            statue.Rotate(0, 0, Mathf.Min(Time.deltaTime * turnspeed, Quaternion.Angle(directionanchor.rotation, statue.rotation)));
        }
    }

    public bool IsCorrect()
    {
        return setDirection == targetDirection;
    }
}
