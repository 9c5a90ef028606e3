// Stands in for WorldBender, an outside curved-world rendering script: rendering is not rebuilt,
// so it only holds the hero that the player hands it.
using UnityEngine;

public class WorldBender : MonoBehaviour
{
    public GameObject hero;
}
