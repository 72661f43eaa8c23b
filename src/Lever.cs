/*
 * While run is true, rotates the lever arm from the default to the pulled orientation over
 * duration seconds, and stops once progress passes 1.
 */
using UnityEngine;

public class Lever : MonoBehaviour
{
    public Transform leverArm;
    public Transform defaultArm, pulledArm;

    public float duration;
    private float progress;
    public bool run;
    // Update is called once per frame
    void Update()
    {
        if(run)
        {
            progress += Time.deltaTime / duration;
            leverArm.rotation = Quaternion.Lerp(defaultArm.rotation, pulledArm.rotation, progress);
            if(progress > 1)
            {
                run = false;
            }
        }
    }
}
