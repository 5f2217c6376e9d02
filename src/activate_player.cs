/*
 * Carries a single reference, player, which the scene builder sets.
 */
using UnityEngine;

public class activate_player : MonoBehaviour
{
    public GameObject player;
}
