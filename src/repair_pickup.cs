/*
 * Raises the static repair_pickupBool when an object tagged Player enters this trigger; nothing
 * here lowers it.
 */
using UnityEngine;

public class repair_pickup : MonoBehaviour
{
    public static bool repair_pickupBool;

    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "Player")
        {
            repair_pickupBool = true;
        }
    }
}
