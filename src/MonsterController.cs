/*
 * Makes a monster latch onto the player when a sideways ray finds them. It then rides along as the
 * player's left or right drumstick for 5 seconds, drops off, and is destroyed 2 seconds later.
 * Bumping into the player instead kills it at once, with a puff effect and a 3-second removal
 * delay. The player's drumstick fields are shared state: a monster latching onto the same side
 * takes over the slot and forces the previous one's timer to expire.
 */
using UnityEngine;

public class MonsterController : MonoBehaviour
{
    public float deathTimer;
    public bool dead;
    public bool sticked;
    public bool leftSticked;
    public PlayerController playerC;
    public Renderer rend;

    public GameObject pomfPrefab;

    // Start is called before the first frame update
    void Start()
    {
        dead = false;
        rend = GetComponent<Renderer>();
    }

    // Update is called once per frame
    void Update()
    {
        // Timers stop while the monster is off camera, so a stuck monster's countdown only
        // advances while it is rendered.
        if (!rend.isVisible)
        {
            return;
        }

        // The ray starts 3 units to the right and reaches 6 further, covering 3 to 9 units out. If
        // it hits anything at all, even a non-player, the left check is skipped this frame.
        if(!dead && !sticked && Physics.Raycast(transform.position + transform.right*3, transform.right, out RaycastHit rightHit, 6))
        {
            if (rightHit.collider.tag == "Player")
            {
                deathTimer = 5f;
                GetComponent<AudioSource>().Play();
                sticked = true;
                transform.parent = rightHit.collider.gameObject.transform;
                GetComponent<Rigidbody>().isKinematic = true;
                leftSticked = false;
                playerC = rightHit.collider.gameObject.GetComponent<PlayerController>();

                if(playerC.rightDrumStick != null)
                {
                    // Setting the old monster's timer to 0 does not drop it at once, because the
                    // check is < 0. Its next visible frame subtracts deltaTime, and the frame
                    // after that detaches it.
                    playerC.rightDrumStick.GetComponent<MonsterController>().deathTimer = 0;
                }

                playerC.rightDrumStick = gameObject;
            }
        }else if(!dead && !sticked && Physics.Raycast(transform.position - transform.right * 3, -1 * transform.right, out RaycastHit leftHit, 6))
        {
            if (leftHit.collider.tag == "Player")
            {
                deathTimer = 5f;
                GetComponent<AudioSource>().Play();
                sticked = true;
                transform.parent = leftHit.collider.gameObject.transform;
                GetComponent<Rigidbody>().isKinematic = true;
                leftSticked = true;
                playerC = leftHit.collider.gameObject.GetComponent<PlayerController>();

                if (playerC.leftDrumStick != null)
                {
                    playerC.leftDrumStick.GetComponent<MonsterController>().deathTimer = 0;
                }

                playerC.leftDrumStick = gameObject;
            }
        }


        if (sticked)
        {
            float angle;
            if (!leftSticked)
            {
                // LerpAngle clamps Time.time to 1, so after the first second of play this is
                // simply -90.
                angle = Mathf.LerpAngle(0, -90, Time.time);
                transform.localPosition = Vector3.Lerp(transform.localPosition, Vector3.left, 0.1f);
            }
            else
            {
                angle = Mathf.LerpAngle(0, 90, Time.time);
                transform.localPosition = Vector3.Lerp(transform.localPosition, Vector3.right, 0.1f);
            }
            transform.eulerAngles = new Vector3(0, angle, 0);
            

            if (deathTimer < 0)
            {
                dead = true;
                deathTimer = 2f;
                sticked = false;
                // Frees this side's slot on the player, unless a newer monster already holds it.
                transform.parent = transform.parent.parent;
                GetComponent<Rigidbody>().isKinematic = false;
                if (!leftSticked && playerC.rightDrumStick == gameObject)
                {
                    playerC.rightDrumStick = null;
                }
                else if (leftSticked && playerC.leftDrumStick == gameObject)
                {
                    playerC.leftDrumStick = null;
                }
            }
            else
            {
                deathTimer -= Time.deltaTime;
            }
        }

        // A dead monster waits out deathTimer, which is 2 s after detaching or 3 s after a
        // collision, then destroys itself.
        if (dead)
        {
            if (deathTimer < 0)
            {
                Destroy(gameObject);
            }
            else
            {
                deathTimer -= Time.deltaTime;
            }
        }
    }

    void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.tag == "Player")
        {
            if (!dead)
            {
                GameObject pomf = Instantiate(pomfPrefab);
                pomf.transform.position = transform.position + transform.forward * 0.5f;
                pomf.transform.parent = null;
                Destroy(pomf, 2f);

                // Pushes along the player's forward unit vector using the default force mode.
                GetComponent<Rigidbody>().AddForce(collision.gameObject.transform.forward);
                deathTimer = 3f;
                dead = true;
            }
        }
    }
}
