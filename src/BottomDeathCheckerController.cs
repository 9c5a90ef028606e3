using UnityEngine;

public class BottomDeathCheckerController : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Kills only when the player's deathTimer is negative, so a player already dying (timer
    /// counting down) is not killed twice.
    /// </summary>
    void OnTriggerEnter(Collider col)
    {
        if(col.tag == "Player")
        {
            if (col.gameObject.GetComponent<PlayerController>().deathTimer < 0)
            {
                col.gameObject.GetComponent<PlayerController>().KillPlayer();
            }
        }
    }
}
