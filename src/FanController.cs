/*
 * Each frame casts a 10-unit ray backward from the fan. While that ray hits a Player-tagged
 * collider, it shifts that object 5 units along world x, to the left or right depending on
 * pushToLeft.
 */
using UnityEngine;

public class FanController : MonoBehaviour
{
    public bool pushToLeft;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // The ray points along -forward, the same direction as the debug line drawn below.
        if (Physics.Raycast(transform.position, transform.forward*-1, out RaycastHit hit, 10))
        {
            if (hit.collider.tag == "Player")
            {
                print("pushed");
                if (pushToLeft)
                {
                    hit.collider.transform.position += new Vector3(-5, 0, 0);
                }
                else
                {
                    hit.collider.transform.position += new Vector3(5, 0, 0);
                }
            }
        }
        Debug.DrawLine(transform.position, transform.position - transform.forward * 10);
    }
}
