/*
 * Copies the player's score and death count into the HUD and result texts every frame. It also
 * offers button handlers that pick a random fail or win line, or return to scene 0.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class GuiController : MonoBehaviour
{
    public PlayerController player;
    public Text scoreText;

    public TextMesh retscoreText;
    public TextMesh retdeathText;
    public TextMesh retText;

    string[] retTextStr = { "Aww :C", "Oops", "Too bad", "Game Over", "Fail DUUUDE", "Oh noo", "Nope", "Bye Loser"};
    string[] winTextStr = { "Congratz", "You made it!", "Well done", "Holly Molly", "Great", "Cool", "Nice" };

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // D10 zero-pads to ten digits, so a score of 4200 shows as 0000004200.
        scoreText.text = player.score.ToString("D10");
        retscoreText.text = "Score: " + player.score.ToString("D10");
        retdeathText.text = "Retries: " + player.deathCount.ToString();
    }

    public void RandomizeRetText()
    {
        // Integer Random.Range excludes the upper bound, so any index from 0 to Length-1 can be
        // drawn.
        retText.text = retTextStr[Random.Range(0, retTextStr.Length)];
    }

    public void RandomizeWinText()
    {
        retText.text = winTextStr[Random.Range(0, winTextStr.Length)];
    }

    public void ReturnToMenu()
    {
        SceneManager.LoadScene(0);
    }
}
