/*
 * Each frame keeps this object at the player's x, height -8, 50 units ahead.
 */
using UnityEngine;

public class TerrainController : MonoBehaviour {

	public Transform player;

	void Start()
	{
	}

	void Update()
	{
		transform.position = new Vector3(player.position.x,-8, player.position.z+50);
	}
}
