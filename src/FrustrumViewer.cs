/*
 * Declares an empty component that requires a Camera on its object.
 */
using UnityEngine;
[RequireComponent(typeof(Camera))]

public class FrustrumViewer : MonoBehaviour
{
}
