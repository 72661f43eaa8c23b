/*
 * On entry by a Player-tagged collider, adds its amount to the lamp and destroys itself.
 */
using UnityEngine;

public class Pickup : MonoBehaviour
{
    public float amount;
    private void OnTriggerEnter(Collider other) {
        if(other.tag == "Player")
        {
            other.GetComponentInChildren<Lamp>().PickupFuel(amount);
            Destroy(this.gameObject);
        }
    }
}
