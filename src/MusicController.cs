/*
 * Turns the music's playback position into a rhythm grid of bar * sensitivity segments over the
 * clip. Each frame it hands the player a beat flag and the offset from the nearest beat. Taps
 * below the top screen strip, or the E key, drive the retry flow, which starts the music, resets
 * the player after a death, or returns to the menu after a win. While an ad shows, showingAds
 * blocks all of this.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

using UnityEngine.Advertisements;

public class MusicController : MonoBehaviour
{
    [HideInInspector]
    public AudioClip audioClip;
    public float musicTimer;
    float prevMusicTimer;
    public AudioSource audioSource;
    public int bar;
    public bool playing;
    [HideInInspector]
    public bool rhythm;
    [HideInInspector]
    public bool animRhythm;
    public int sensitivity = 2;
    public bool showingAds;

    const int retryAdsCount = 10;
    int retryAdsCounter;

    public GameObject buttonPanel;
    public Pause p;

    public int segment;
    int prevSegment;
    public int animSegment;
    int animPrevSegment;
    public float difference;
    public double percent;
    public Canvas gui;

    float inputDelayCompensation;
    public PlayerController pc;
    public bool touchToStart;
    public bool buttonActive;
    public Camera cam;

    // Start is called before the first frame update
    void Start()
    {
        audioClip = audioSource.clip;
        touchToStart = true;
    }

    void Update()
    {
        if (showingAds)
        {
            return;
        }

        foreach (Touch touch in Input.touches)
        {
            if (touch.phase == TouchPhase.Began)
            {
                // Touch coordinates start at the bottom of the screen, so this rect is the top 150
                // pixels, and taps there never trigger a retry.
                if (!new Rect(0, Screen.height - 150, Screen.width, 150).Contains(touch.position))
                {
                    if (!p.paused)
                    {
                        RetryFunction();
                    }
                }
            }
        }

        if (Input.GetKeyDown(KeyCode.E) && !p.paused)
        {
            RetryFunction();
        }

        // The retry input above still runs while the music is stopped, which is how the first tap
        // starts a run.
        if (!playing)
        {
            return;
        }

        rhythm = false;

        musicTimer += Time.deltaTime * audioSource.pitch;
        // prevMusicTimer changes only on an E press, so the accumulated time is usually replaced
        // by the audio source's own time.
        if (prevMusicTimer != audioSource.time)
        {
            musicTimer = audioSource.time;
        }

        percent = musicTimer / audioClip.length;

        float musicFix = (musicTimer - 0.08f) / audioClip.length;

        segment = (int)(percent * (bar * sensitivity));
        // Example with a 120 s clip, bar 60 and sensitivity 2, giving 120 segments, before
        // inputDelayCompensation is added: at 30.50 s the segment is 30 and musicFix*120 is 30.42,
        // so difference is -0.42. At 30.95 s the raw value of -0.87 is below -0.5 and becomes
        // 0.13.
        difference = segment - musicFix * (bar * sensitivity) < -0.5 ?
            segment - musicFix * (bar * sensitivity) + 1 + inputDelayCompensation : segment - musicFix * (bar * sensitivity) + inputDelayCompensation;

        rhythm = false;
        animRhythm = false;
        // rhythm is true only on the frame the segment advances, because prevSegment is updated at
        // the end.
        if (prevSegment != segment)
        {
            rhythm = true;
        }
        if(animPrevSegment != animSegment)
        {
            animRhythm = true;
        }

        if (Input.GetKeyDown(KeyCode.E))
        {
            prevMusicTimer = audioSource.time;
        }

        pc.animRhythm = animRhythm;
        pc.rhythm = rhythm;
        pc.difference = difference;

        prevSegment = segment;
    }

    void InitMusic()
    {
        musicTimer = 0;
        segment = 0;

        audioSource.pitch = 1;
        playing = true;
        audioSource.Play();
    }

    public void SetMusicPos(float pos)
    {
        print("Fixed by " + (percent - (500 + pos) / 2892.624f));
        // For example, pos 1012 gives 1512/3024 = 0.5, which seeks to the middle of the clip.
        percent = (500f + (pos)) / 3024f;
        musicTimer = (float)(percent * audioClip.length);
        audioSource.time = musicTimer;
    }

    public void RetryFunction()
    {
        if (pc.win)
        {
            SceneManager.LoadScene(0);
        }
        else if (pc.deathTimer > 0 && pc.deathTimer < 2)
        {
            // This branch is reached only while the player's deathTimer is strictly between 0 and
            // 2, and the retry goes ahead whether or not an ad is shown.
            retryAdsCounter++;
            // The counter has to exceed 10, so the ad comes on the 11th death retry, after which
            // counting restarts.
            if (retryAdsCount < retryAdsCounter)
            {
                retryAdsCounter = 0;
                ShowRewardedAd();
            }
            pc.ResetPlace();
            gui.enabled = true;
            touchToStart = true;
        }
        else if (!playing && touchToStart)
        {
            InitMusic();
            touchToStart = false;
            FindObjectOfType<PlayerController>().velocity.z = 1;
            // A negative deathTimer is the condition the bottom death trigger checks before
            // killing the player.
            pc.deathTimer = -3;

            buttonPanel.SetActive(true);
            StartCoroutine(ButtonSet(true));
        }
        else if (!touchToStart)
        {
            touchToStart = true;
        }
    }

    public void ShowRewardedAd()
    {
        // If no ad is ready, nothing happens and showingAds stays false, so input is not blocked.
        if (Advertisement.IsReady("rewardedVideo"))
        {
            var options = new ShowOptions { resultCallback = HandleShowResult };
            showingAds = true;
            Advertisement.Show("rewardedVideo", options);
        }
    }

    private void HandleShowResult(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:
                Debug.Log("The ad was successfully shown.");
                break;
            case ShowResult.Skipped:
                Debug.Log("The ad was skipped before reaching the end.");
                break;
            case ShowResult.Failed:
                Debug.LogError("The ad failed to be shown.");
                break;
        }
        // Every result, including a failure, clears showingAds after a 0.2 s delay.
        StartCoroutine(AdSet(false));
    }

    IEnumerator AdSet(bool b)
    {
        yield return new WaitForSeconds(0.2f);
        showingAds = b;
    }

    public IEnumerator ButtonSet(bool b)
    {
        yield return new WaitForSeconds(0.2f);
        buttonActive = b;
    }
}
