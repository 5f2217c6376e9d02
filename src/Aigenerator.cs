/*
 * Holds a single static flag, timebool, shared across every script.
 */
using UnityEngine;

public class Aigenerator : MonoBehaviour
{
    public static bool timebool;
}
