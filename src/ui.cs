/*
 * Plain state: a game-over flag, the continue panel and its answer, and a static flag.
 */
using UnityEngine;

public class ui : MonoBehaviour
{
    public bool gameover;
    public GameObject saveme_obj;
    public bool saveme_bool;
    public static bool button;
}
