/*
 * Pauses the game by freezing time scale, pausing the music source and hiding the play buttons. On
 * resume it restarts the music only if it was playing when paused. A blur material's _Size eases
 * toward 4 while paused and toward 0 otherwise, and the blur panel is hidden once the value falls
 * under 0.1. Both calls do nothing while an ad is showing.
 */
using UnityEngine;
using UnityEngine.UI;

public class Pause : MonoBehaviour
{
    public GameObject pauseButton;
    public GameObject pausePanel;
    public GameObject blurPanel;
    public MusicController mc;
    public bool wasPlaying;
    public Material blurMat;
    public bool paused;
    public float blurScale;

    public GameObject buttonPanel;

    // Start is called before the first frame update
    public void Start()
    {
        if (mc != null)
        {
            OnUnPause();
        }
    }

    private void Update()
    {
        blurMat.SetFloat("_Size", blurScale);
        if (paused)
        {
            // The Lerp runs per frame without deltaTime, so the blur still animates while time
            // scale is 0.
            blurScale = Mathf.Lerp(blurScale, 4, 0.2f);
        }
        else
        {
            blurScale = Mathf.Lerp(blurScale, 0, 0.2f);
        }
        if(blurScale < 0.1f)
        {
            blurPanel.SetActive(false);
        }
    }

    public void OnPause()
    {
        if (mc.showingAds)
        {
            return;
        }

        pausePanel.SetActive(true);
        pauseButton.SetActive(false);
        blurPanel.SetActive(true);
        blurScale = 0.15f;

        buttonPanel.SetActive(false);
        mc.buttonActive = false;

        Time.timeScale = 0.0f;
        mc.audioSource.Pause();
        // wasPlaying is recorded before playing is cleared, so OnUnPause restarts the music only
        // for a run that was under way.
        wasPlaying = mc.playing;
        mc.playing = false;
        paused = true;
    }

    public void OnUnPause()
    {
        if (mc.showingAds)
        {
            return;
        }

        pausePanel.SetActive(false);
        pauseButton.SetActive(true);

        Time.timeScale = 1.0f;

        if (wasPlaying)
        {
            buttonPanel.SetActive(true);
            mc.StartCoroutine(mc.ButtonSet(true));

            mc.audioSource.Play();
            mc.playing = true;
        }

        paused = false;

    }
}
