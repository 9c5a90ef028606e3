/*
 * Spins a pickup while it is on screen. On its first Player trigger contact it plays its sound,
 * adds 100 score to the player and schedules its own destruction in 0.5 s, drifting, spinning and
 * shrinking until then.
 */
using UnityEngine;

public class GoldController : MonoBehaviour
{
    public bool collectible;
    Vector3 pos;
    bool taken;
    float random;
    Renderer rend;

    // Start is called before the first frame update
    void Start()
    {
        pos = transform.localPosition;
        random = Random.value;
        rend = GetComponent<Renderer>();
    }

    // Update is called once per frame
    void Update()
    {
        if (!rend.isVisible)
        {
            return;
        }

        // Position is rewritten from pos every frame, so the drift after pickup is applied by
        // moving pos rather than the transform.
        transform.localPosition = pos;
        transform.Rotate(new Vector3(1 * random, 2, 2 * random));
        if (taken)
        {
            pos.x -= 15 * Time.deltaTime;
            pos.y += 10 * Time.deltaTime;
            pos.z += 10 * Time.deltaTime;
            transform.Rotate(new Vector3(0, 20, 0));
            transform.localScale -= new Vector3(0.02f, 0.02f, 0.02f);
        }
    }

    void OnTriggerEnter(Collider col)
    {
        if(col.tag == "Player" && !taken)
        {
            GetComponent<AudioSource>().Play();
            Destroy(gameObject, 0.5f);
            taken = true;
            print("You got Scoree!! YAY!");
            col.gameObject.GetComponent<PlayerController>().AddScore(100);
        }
    }
}
