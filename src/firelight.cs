/*
 * Makes the Light on this object flicker: each frame its intensity is a random value between
 * minIntensity and maxIntensity.
 */
using UnityEngine;

public class firelight : MonoBehaviour
{
    public float minIntensity;
    public float maxIntensity;

    void Update()
    {
        GetComponent<Light>().intensity = Random.Range(minIntensity, maxIntensity);
    }
}
