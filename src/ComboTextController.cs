using UnityEngine;

public class ComboTextController : MonoBehaviour
{
    public Transform pos;
    public Transform gear;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // Follows pos on x and z but pins y at -4, closing 15% of the gap each frame.
        transform.position = Vector3.Lerp(transform.position, new Vector3(pos.position.x, -4, pos.position.z), 0.15f);
        transform.LookAt(gear);
    }
}
