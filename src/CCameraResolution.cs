/*
 * An empty component with no fields and no code.
 */
using UnityEngine;

public class CCameraResolution : MonoBehaviour
{
}
