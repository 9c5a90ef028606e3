/*
 * Singleton through which the player and camera find each other after Awake.
 */
using UnityEngine;

public class GameController : MonoSingleton<GameController>
{
	public CameraController PlayerCamera { get; set; }

	public PlayerController Player { get; set; }
}
