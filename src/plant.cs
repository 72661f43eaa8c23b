/*
 * Sways a plant back and forth around its vertical axis.
 */
using UnityEngine;

public class plant : MonoBehaviour
{
    private float offset;
    private Quaternion start;

    public float amplitude = 10;

    void Start()
    {
        offset = Random.Range(0f, 180f);
        start = transform.localRotation;
    }

    
    void Update()
    {
        // The random phase offset keeps plants from swaying in step.
        transform.localRotation = start * Quaternion.Euler(0, Mathf.Sin(offset + (Time.time * 4)) * amplitude, 0);
    }
}
