/*
 * Eases the camera every frame between two poses. While the player is alive and has not won, the
 * camera detaches and moves toward cameraPos with a 15-degree tilt and a field of view of 60.
 * Otherwise it parents itself to the player and slowly eases toward cameraDeathPos, turned 90
 * degrees, zoomed to 25.
 */
using UnityEngine;

[RequireComponent(typeof(Camera))]
public class CameraController : MonoBehaviour
{
	public Transform cameraPos, cameraDeathPos;
	PlayerController player;
	void Awake()
	{
		MonoSingleton<GameController>.Instance.PlayerCamera = this;
		cam = GetComponent<Camera>();
	}

	void Start()
	{
		// Read in Start because the player registers itself with GameController during its own
		// Awake.
		player = MonoSingleton<GameController>.Instance.Player;
	}

	Camera cam;

	void Update()
	{
		if (player.deathTimer <= 0 && !player.win)
		{
			transform.position = Vector3.Lerp(transform.position, cameraPos.position, 0.1f);
			transform.parent = null;
			transform.localEulerAngles=Vector3.Lerp(transform.localEulerAngles, new Vector3(15, 0, 0),0.1f);
			cam.fieldOfView = Mathf.Lerp(cam.fieldOfView, 60, 0.2f);
		}
		else
		{
			transform.localPosition = Vector3.Lerp(transform.localPosition, cameraDeathPos.localPosition, 0.05f);
			transform.parent = player.gameObject.transform;
			transform.localEulerAngles = Vector3.Lerp(transform.localEulerAngles, new Vector3(0, 90, 0), 0.02f);
			cam.fieldOfView = Mathf.Lerp(cam.fieldOfView,25, 0.08f);

		}
	}
}
