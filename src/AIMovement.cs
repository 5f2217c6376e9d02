/*
 * An empty behaviour with no fields and no message methods.
 */
using UnityEngine;

public class AIMovement : MonoBehaviour
{
}
