/*
 * Drives a touch level menu. Tapping a PlayButton collider saves the selected index and loads the
 * scene named for it, and tapping a QuitButton exits. A horizontal swipe, tracked across frames
 * through touchPositions, steps the selection. Each frame the gear eases toward the level's angle,
 * and the texts show its name, its difficulty, and the retries and score saved under that index.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class LevelSelector : MonoBehaviour
{
    public int selectedLevel = 2;
    public string[] levelNames;
    public float[] levelAngles;
    public string[] levelDifficulty;
    public GameObject gear;
    public TextMesh levelText;
    public TextMesh levelDifficultyText;

    List<Vector3> touchPositions = new List<Vector3>();
    public bool leftInput;
    public bool rightInput;
    public TextMesh levelRetries;
    public TextMesh levelScore;
    Vector3 fp;   //First touch position
    Vector3 lp;   //Last touch position
    float dragDistance;  //minimum distance for a swipe to be registered

    public AudioSource gearSound;

    // Start is called before the first frame update
    void Start()
    {
        levelNames = new string[] { "City", "Caves", "Hills", "Mansion", "ComingSoon" };
        levelAngles = new float[] { 35, 110, 180, 250, 325 };
        levelDifficulty = new string[] { "Easy", "Normal", "Hard", "Hard", "ComingSoon" };

        gearSound = GetComponent<AudioSource>();

        // The swipe threshold is 10% of screen height in integer math, so a height of 1080 gives
        // 108 pixels and a height of 1085 also gives 108.
        dragDistance = Screen.height * 10 / 100;
    }

    // Update is called once per frame
    void Update()
    {
        foreach(Touch touch in Input.touches)
        {
            if(touch.phase == TouchPhase.Began)
            {
                // A new touch starts a fresh path, so positions from an earlier gesture never feed
                // into this swipe.
                touchPositions.Clear();
                RaycastHit hit;
                Ray ray = Camera.main.ScreenPointToRay(touch.position);
                if (Physics.Raycast(ray, out hit))
                {
                    if (hit.collider.transform.tag == "PlayButton")
                    {
                        hit.collider.GetComponent<MeshRenderer>().material.color = new Color(0.1f, 0.3f, 0.1f);
                        PlayerPrefs.SetInt("CurrentLevel", selectedLevel);
                        // The scene is looked up by name, so each levelNames entry has to match a
                        // scene name in the build.
                        SceneManager.LoadScene(levelNames[selectedLevel]);
                    } else if (hit.collider.transform.tag == "QuitButton")
                    {
                        Application.Quit();
                    }
                }
            }

            if (touch.phase == TouchPhase.Moved)
            {
                touchPositions.Add(touch.position);
            }

            // A tap with no Moved phase leaves the list empty and is not treated as a swipe. The
            // end point itself is never added, so the last moved sample stands in for it.
            if (touch.phase == TouchPhase.Ended && touchPositions.Count > 0)
            {
                fp = touchPositions[0];
                lp = touchPositions[touchPositions.Count - 1];

                //Check if drag distance is greater than 10% of the screen height
                if (Mathf.Abs(lp.x - fp.x) > dragDistance || Mathf.Abs(lp.y - fp.y) > dragDistance)
                {//It's a drag
                 //check if the drag is vertical or horizontal
                    if (Mathf.Abs(lp.x - fp.x) > Mathf.Abs(lp.y - fp.y))
                    {   //If the horizontal movement is greater than the vertical movement...
                        // Example at height 1080: a path from (100,500) to (400,550) moves 300 px
                        // across, which beats both the 108 threshold and the 50 px vertical move,
                        // and x grew, so rightInput is set.
                        if ((lp.x > fp.x))
                        {   //If the movement was to the right)
                        //Right swipe
                            rightInput = true;
                        }
                        else
                        {   //Left swipe
                            leftInput = true;
                        }
                    }
                }
            }
        }

        // The bounds checks keep selectedLevel within 0..4, so the modulo never wraps; a right
        // swipe at 4 leaves it at 4.
        if (leftInput && selectedLevel > 0)
        {
            selectedLevel = (selectedLevel - 1) % 5;
            gearSound.Play();
        }else if(rightInput && selectedLevel < 4)
        {
            selectedLevel = (selectedLevel + 1) % 5;
            gearSound.Play();
        }

        gear.transform.localEulerAngles = Vector3.Lerp(gear.transform.localEulerAngles, new Vector3(0, levelAngles[selectedLevel], 0), 0.08f);
        levelText.text = levelNames[selectedLevel];
        levelDifficultyText.text = levelDifficulty[selectedLevel];
        levelRetries.text = "Retries: " + PlayerPrefs.GetInt("PlayerRetries" + selectedLevel).ToString(); 
        levelScore.text = "Score: " + PlayerPrefs.GetInt("PlayerScore" + selectedLevel).ToString();

        // Inputs are one-frame flags, cleared here so that one swipe moves the selection by at
        // most one level.
        leftInput = false;
        rightInput = false;
    }
}
