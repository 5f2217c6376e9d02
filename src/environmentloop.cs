/*
 * Holds static state shared across every script: two flags, an object and a count.
 */
using UnityEngine;

public class environmentloop : MonoBehaviour
{
    public static bool once, parent_gameobj;
    public static GameObject prt_obj;
    public static int count;
}
