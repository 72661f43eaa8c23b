/*
 * Plays a voice line once from a zone the player enters. Static flags record which areas were
 * visited across all zones, and a static count of them, so the zone that sets the second flag plays.
 */
using UnityEngine;

public class VAZone : MonoBehaviour
{
    public static bool temple;
    public static bool s1;
    public static bool far;
    public static bool statuesdone;
    static int count;
    public bool _temple;
    public bool _s1;
    public bool _far;

    public bool ready;

    bool done;

    private void OnTriggerEnter(Collider other)
    {
        // When any zone sets a second flag, the shared count goes above one. That zone claims the
        // static statuesdone, so only the first zone to do this becomes ready.
        if (other.tag == "Player")
        {
            if (_temple && !temple)
            {
                temple = true;
                count++;
            }
            if (_s1 && !s1)
            {
                s1 = true;
                count++;
            }
            if (_far && !far)
            {
                far = true;
                count++;
            }

            if (count > 1 && !statuesdone)
            {
                statuesdone = true;
                ready = true;
            }

            // Done makes the line play only once per zone.
            if (!done && ready)
            {
                done = true;
                GetComponent<AudioSource>().volume = 4;
                GetComponent<AudioSource>().Play();
            }
        }
    }
}
