/*
 * Raises the static PetrolPickBool when an object tagged Player enters this trigger; nothing here
 * lowers it.
 */
using UnityEngine;

public class fuelPickUp : MonoBehaviour
{
    public static bool PetrolPickBool;

    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "Player")
        {
            PetrolPickBool = true;
        }
    }
}
