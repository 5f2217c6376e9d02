/*
 * Holds a single static flag, crack, shared across every script.
 */
using UnityEngine;

public class camera_effects : MonoBehaviour
{
    public static bool crack;
}
