/*
 * Wobbles a gear using sine-driven rotation and declares the win when a living player enters its
 * trigger.
 */
using UnityEngine;

public class WinChecker : MonoBehaviour {

	void Start()
	{

	}
	float time;
	public GameObject winGear;
	void Update()
	{
		time += Time.deltaTime;
		winGear.transform.Rotate(new Vector3(Mathf.Sin(time*2) * 2.0f, Mathf.Sin(time*1) * 2.0f, Mathf.Sin(time*3) * 2.0f));
	}

	void OnTriggerEnter(Collider col)
	{
		// Only a player with a negative deathTimer, so still alive, can win.
		if (col.tag == "Player" && col.gameObject.GetComponent<PlayerController>().deathTimer < 0)
		{
			col.gameObject.GetComponent<PlayerController>().WinPlayer();
		}
	}
}
