/*
 * Makes a star pulse between zero and its starting size.
 */
using UnityEngine;

public class star : MonoBehaviour
{
    Vector3 initialScale;
    private float offset;
    // Start is called before the first frame update
    void Start()
    {
        offset = Random.Range(0, 180);
        initialScale = transform.localScale;
    }

    // Update is called once per frame
    void Update()
    {
        // (sin + 1) / 2 stays between 0 and 1, so when the sine is 0 the star is at half size.
        transform.localScale = initialScale * (Mathf.Sin(2 * Time.time + offset) + 1) / 2;
    }
}
