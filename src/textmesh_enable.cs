/*
 * Holds a single static flag, timebool, shared across every script.
 */
using UnityEngine;

public class textmesh_enable : MonoBehaviour
{
    public static bool timebool;
}
