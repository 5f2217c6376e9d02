/*
 * Holds a single per-instance flag, pause_vis, which other scripts read and set.
 */
using UnityEngine;

public class pause_menuspt : MonoBehaviour
{
    public bool pause_vis;
}
