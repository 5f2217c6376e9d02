/*
 * Holds a single static flag, isSessionStart, shared across every script.
 */
using UnityEngine;

public class menu_input : MonoBehaviour
{
    public static bool isSessionStart;
}
