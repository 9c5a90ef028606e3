/*
 * Plays the game end to end by feeding the example program's commands (taps and swipes at screen
 * points, key presses, holds and releases, button clicks named by class and method, and waits in
 * frames) and then checking scene objects and saved values. Every test begins with Program.Start,
 * directly or through Level, so frame counts after that start decide where a press falls against
 * the beat. Scene objects are looked up by type or name after each start. PlayerPrefs, the active
 * scene and Time.timeScale are shared between tests, which is why the tests run one at a time and
 * some clear a saved best score first.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test plays the game as the example program does: its scenes, its frames of 1/60 s and its
/// commands. On the level, E then 35 frames lands on a beat; beats are 30 frames apart.
/// </summary>
public class GameTests
{
    /// <summary>
    /// Commands run strictly in order, so a press placed after a wait happens at that frame count.
    /// </summary>
    static void Play(params string[] commands)
    {
        foreach (var command in commands)
        {
            Program.Run(command);
        }
    }

    static T Find<T>() where T : Object => Object.FindObjectOfType<T>();
    /// <summary>
    /// Matches the exact object name; First throws when nothing has it, which fails the test.
    /// </summary>
    static GameObject Named(string name) => Object.FindObjectsOfType<Transform>().First(t => t.gameObject.name == name).gameObject;
    static string Scene => SceneManager.GetActiveScene().name;

    /// <summary>Starts the game and taps Play on the menu's first choice, Hills.</summary>
    static PlayerController Level()
    {
        Program.Start();
        Play("tap 540 540");
        return Find<PlayerController>();
    }

    [Fact]
    public void MenuSwipesTurnTheGearBetweenTheEnds()
    {
        Program.Start();
        // Saved under level 3, which the Play test shows is Mansion, so they appear once Mansion
        // is selected.
        PlayerPrefs.SetInt("PlayerRetries3", 7);
        PlayerPrefs.SetInt("PlayerScore3", 900);
        Play("wait 1");
        var menu = Find<LevelSelector>();
        Assert.Equal(("Hills", "Hard"), (menu.levelText.text, menu.levelDifficultyText.text));
        // A left-to-right swipe moves the selection one level on; the 30 frames let the gear turn.
        Play("swipe 300 1200 700 1200", "wait 30");
        Assert.Equal(("Mansion", "Retries: 7", "Score: 900"), (menu.levelText.text, menu.levelRetries.text, menu.levelScore.text));
        Assert.True(menu.gearSound.isPlaying);
        Assert.InRange(menu.gear.transform.localEulerAngles.y, 240, 250);
        // Back to Hills, then a 150-pixel swipe and a tap, neither of which changes the selection.
        Play("swipe 700 1200 300 1200", "swipe 300 1200 450 1200", "tap 540 1200");
        Assert.Equal("Hills", menu.levelText.text);
        // Two swipes already reach ComingSoon, as the ComingSoon test shows, so the third proves
        // the selection stops at that end.
        Play("swipe 300 1200 700 1200", "swipe 300 1200 700 1200", "swipe 300 1200 700 1200");
        Assert.Equal("ComingSoon", menu.levelText.text);
        // Five swipes back pass Hills and stop at City, the other end.
        for (int i = 0; i < 5; i++)
        {
            Play("swipe 700 1200 300 1200");
        }
        Assert.Equal(("City", "Easy"), (menu.levelText.text, menu.levelDifficultyText.text));
    }

    [Fact]
    public void MenuPlayLoadsTheSelectedLevelAndQuitQuits()
    {
        Program.Start();
        // Mansion is one swipe on from Hills and is saved as level 3 when played; the tap at
        // 540,210 quits.
        Play("swipe 300 1200 700 1200", "tap 540 540");
        Assert.Equal(("Mansion", 3), (Scene, PlayerPrefs.GetInt("CurrentLevel")));
        Program.Start();
        Play("tap 540 210");
        Assert.True(Program.quit);
    }

    [Fact]
    public void ComingSoonGoesBackToTheMenuAfterItsDelay()
    {
        Program.Start();
        // The return comes more than 55 and at most 65 frames after the click, about a second at
        // 60 frames a second.
        Play("swipe 300 1200 700 1200", "swipe 300 1200 700 1200", "tap 540 540", "click ButtonSceneChanger.LoadByIndex", "wait 55");
        Assert.Equal("ComingSoon", Scene);
        Play("wait 10");
        Assert.Equal("Menu", Scene);
    }

    [Fact]
    public void TouchOrEStartsTheRunWithTheMusicAndShiftAndSSlowAndReverseIt()
    {
        var player = Level();
        var music = Find<MusicController>();
        // A tap at 540,1850 does not start the run, one at 540,1000 does; one second later the
        // player is 4 to 5 units along z.
        Play("tap 540 1850", "wait 10");
        Assert.False(music.audioSource.isPlaying);
        Play("tap 540 1000", "wait 60");
        Assert.True(music.audioSource.isPlaying);
        Assert.InRange(player.transform.position.z, 4, 5);
        // Shift slows the music to pitch 0.23; holding S then carries the player back, so z drops
        // below 4.
        Play("hold LeftShift");
        Assert.Equal(0.23f, music.audioSource.pitch, 3);
        Play("release LeftShift", "hold S", "wait 60");
        Assert.InRange(player.transform.position.z, 0, 4);
    }

    [Fact]
    public void LaneMovesOnTheBeatScoreAndRaiseTheComboAndOffBeatClearsIt()
    {
        var player = Level();
        Play("press E", "wait 35", "press D");
        // One on-beat D moves one lane, 5 units, and raises the combo to 1 without scoring yet.
        Assert.Equal((5f, 1, 0), (player.transform.position.x, player.combo, player.score));
        Play("wait 29", "press A");
        // The press 29 frames on is near but not on the next beat: the score is (0.5 minus the
        // dot's x over 575) times 100, so a dot at 57.5 gives (0.5 - 0.1) * 100 = 40.
        var difference = player.dot.transform.localPosition.x / 575;
        Assert.Equal((0f, 2, (int)((0.5 - Mathf.Abs(difference)) * 100)), (player.transform.position.x, player.combo, player.score));
        // The score shows as ten digits with leading zeros, the combo as X over its value.
        Assert.Equal((player.score.ToString("D10"), "X\n2"), (Find<Text>().text, player.comboText.text));
        // Fifteen frames on is half a beat off: the move still happens but the combo falls to 0.
        Play("wait 15", "press A");
        Assert.Equal((-5f, 0), (player.transform.position.x, player.combo));
        // A tap at 800,400 moves the player one lane right, back to the centre.
        Play("tap 800 400");
        Assert.Equal(0f, player.transform.position.x);
    }

    [Fact]
    public void JumpsLiftThePlayerForTheJumpTimeAndScoreOnlyOnTheBeat()
    {
        var player = Level();
        // A jump on the beat raises the combo; 20 frames in the player is 3 to 5 up, 40 frames in
        // back on the ground.
        Play("press E", "wait 35", "press Space", "wait 20");
        Assert.Equal(1, player.combo);
        Assert.InRange(player.transform.position.y, 3, 5);
        Play("wait 20");
        Assert.True(player.onground);
        // This tap is 109 frames after E, halfway between the beats at 95 and 125: the player
        // jumps but the combo stays 1.
        Play("wait 34", "tap 540 1500", "wait 10");
        Assert.Equal(1, player.combo);
        Assert.InRange(player.transform.position.y, 2, 5);
    }

    [Fact]
    public void TheObstacleCrashesThePlayerAndSavesTheRetryAndBestScore()
    {
        // A best score left by another test could beat this run's, so it is cleared first.
        PlayerPrefs.SetInt("PlayerScore2", 0);
        var player = Level();
        var retries = PlayerPrefs.GetInt("PlayerRetries2");
        var camera = Find<CameraController>();
        // After two scoring presses, 1140 frames (19 seconds) carry the player into the obstacle.
        Play("press E", "wait 35", "press D", "wait 29", "press A", "wait 1140");
        Assert.True(player.deathTimer > 2);
        Assert.Equal((0, retries + 1, player.score), (player.combo, PlayerPrefs.GetInt("PlayerRetries2"), PlayerPrefs.GetInt("PlayerScore2")));
        Assert.True(player.score > 0);
        Assert.Contains(player.gui.GetComponent<GuiController>().retText.text, new[] { "Aww :C", "Oops", "Too bad", "Game Over", "Fail DUUUDE", "Oh noo", "Nope", "Bye Loser" });
        Assert.False(player.gui.enabled);
        // After the crash, E and 60 frames put the camera on the player at a field of view near
        // 25; the next E resets the player with the music stopped, and the one after restarts the
        // run.
        Play("press E", "wait 60");
        Assert.Equal(player.transform, camera.transform.parent);
        Assert.InRange(camera.GetComponent<Camera>().fieldOfView, 25, 26);
        Play("press E");
        Assert.Equal((Vector3.zero.ToString(), false), (player.transform.position.ToString(), Find<MusicController>().playing));
        Play("press E", "wait 10");
        Assert.True(player.transform.position.z > 0);
    }

    [Fact]
    public void FallingOffTheTrackKillsThePlayerOnce()
    {
        var player = Level();
        var deaths = player.deathCount;
        // From the centre lane two left moves take the player off the track; 300 frames register
        // the fall.
        Play("press E", "wait 35", "press A", "press A", "wait 300");
        Assert.Equal(deaths + 1, player.deathCount);
        // A dying player that enters the checker again, where its next move takes it, is not killed again.
        Find<BottomDeathCheckerController>().transform.position = player.transform.position + player.velocity;
        Play("wait 1");
        Assert.Equal(deaths + 1, player.deathCount);
    }

    [Fact]
    public void GoldScoresByTheComboAndFliesOffWhileItsColourCycles()
    {
        var player = Level();
        var gold = Find<GoldController>();
        // Gold's colour lives in this shared material and cycles with time: green leads at 19
        // frames, blue at 39.
        var material = Find<GameGeneral>().collectibleGoldMaterial;
        Play("wait 19");
        Assert.True(material.color.g > material.color.r && material.color.g > material.color.b);
        Play("wait 20");
        Assert.True(material.color.b > material.color.r && material.color.b > material.color.g);
        // With combo 1 from the on-beat D, gold collected within 250 frames of E gives 100 points.
        Play("press E", "wait 35", "press D", "wait 215");
        Assert.Equal(100, player.score);
        Assert.True(gold.GetComponent<AudioSource>().isPlaying);
        Assert.True(gold.transform.position.y > 1);
        Play("wait 31");
        // Uses == so a destroyed object compares equal to null, as in Unity.
        Assert.True(gold == null);
    }

    [Fact]
    public void MonstersLatchOnTheirSideDropAndDieOnContact()
    {
        var player = Level();
        var first = Find<MonsterController>();
        // A copy of the monster placed in the -5 lane at z 85.
        var second = Object.Instantiate(first.gameObject).GetComponent<MonsterController>();
        second.transform.position = new Vector3(-5, 1, 85);
        Play("press E", "wait 900");
        // Within 900 frames the first monster has latched on and fills the player's right drum
        // stick.
        Assert.Equal((true, player.transform, first.gameObject), (first.sticked, first.transform.parent, player.rightDrumStick));
        Assert.True(first.GetComponent<AudioSource>().isPlaying);
        // 125 frames later the first has died and let go and the copy holds the drum stick; 120
        // more and the first is destroyed.
        Play("wait 125");
        Assert.Equal((true, null, true, second.gameObject), (first.dead, first.transform.parent, second.sticked, player.rightDrumStick));
        Play("wait 120");
        Assert.True(first == null);

        Level();
        var monster = Find<MonsterController>();
        // In a new run the player moves into the -5 lane and the monster dies on contact, leaving
        // a Pomf(Clone) object; the monster itself is gone 180 frames later.
        Play("press E", "wait 35", "press A", "wait 860");
        Assert.True(monster.dead);
        Assert.True(Named("Pomf(Clone)"));
        Play("wait 180");
        Assert.True(monster == null);
    }

    [Fact]
    public void TheFanPushesThePlayerInItsBeamToItsSide()
    {
        var player = Level();
        // The fan pushes a player in the 5 lane back to 0; with pushToLeft off it pushes to 10.
        Play("press E", "wait 35", "press D", "wait 600");
        Assert.Equal(0f, player.transform.position.x);
        player = Level();
        Find<FanController>().pushToLeft = false;
        Play("press E", "wait 35", "press D", "wait 600");
        Assert.Equal(10f, player.transform.position.x);
    }

    [Fact]
    public void TheGateWinsOnlyBeforeACrashAndEThenReturnsToTheMenu()
    {
        PlayerPrefs.SetInt("PlayerScore2", 0);
        var player = Level();
        var gear = Find<WinChecker>().winGear.transform;
        // An on-beat A and 1800 frames reach the gate with 100 points, saved as best, and the
        // music back at pitch 1.
        Play("press E", "wait 35", "press A", "wait 1800");
        Assert.Equal((true, 100, 100, 1f), (player.win, player.score, PlayerPrefs.GetInt("PlayerScore2"), Find<MusicController>().audioSource.pitch));
        Assert.Contains(player.gui.GetComponent<GuiController>().retText.text, new[] { "Congratz", "You made it!", "Well done", "Holly Molly", "Great", "Cool", "Nice" });
        var angles = gear.localEulerAngles;
        // After the win, D leaves the player in the -5 lane and turns the win gear; E then returns
        // to the menu.
        Play("press D");
        Assert.Equal(-5f, player.transform.position.x);
        Assert.NotEqual(angles, gear.localEulerAngles);
        Play("press E");
        Assert.Equal("Menu", Scene);

        player = Level();
        // Two A presses take the player off the track, so 90 frames later, while dying, meeting
        // the gate brings no win.
        Play("press E", "wait 35", "press A", "press A", "wait 90");
        Find<WinChecker>().transform.position = player.transform.position;
        Play("wait 1");
        Assert.False(player.win);
    }

    [Fact]
    public void PauseStopsTimeAndMusicAndResumesOnlyWhatWasPlaying()
    {
        var player = Level();
        var music = Find<MusicController>();
        // Pause and unpause before the run leave the music off, since it was not playing.
        Play("click Pause.OnPause", "click Pause.OnUnPause");
        Assert.False(music.audioSource.isPlaying);
        Play("press E", "wait 10", "click Pause.OnPause");
        Assert.Equal((true, 0f, false), (Named("PausePanel").activeSelf, Time.timeScale, music.audioSource.isPlaying));
        var z = player.transform.position.z;
        // Paused frames advance nothing; after unpausing, 30 frames carry the player 2 to 3 units,
        // half the 4 to 5 a second seen earlier.
        Play("wait 30", "click Pause.OnUnPause", "wait 30");
        Assert.Equal((1f, true), (Time.timeScale, music.playing));
        Assert.InRange(player.transform.position.z - z, 2, 3);
    }

    [Fact]
    public void EveryEleventhRetryShowsAnAdThatHoldsOffTouchesAndPause()
    {
        Level();
        var music = Find<MusicController>();
        // Each pass starts a run, falls off, waits out the death and retries with E; no ad shows
        // before the eleventh retry.
        for (int i = 0; i < 11; i++)
        {
            Assert.False(music.showingAds);
            Play("press E", "press A", "press A", "wait 130", "press E");
        }
        // While the ad shows, a tap starts no music and Pause opens no panel; ten frames later a
        // tap works again.
        Play("tap 540 1000", "click Pause.OnPause");
        Assert.Equal((true, false, false), (music.showingAds, music.playing, Find<Pause>().pausePanel.activeSelf));
        Play("wait 10", "tap 540 1000");
        Assert.True(music.playing);
    }

    [Fact]
    public void ReturnToMenuLoadsSceneZeroAndTheNextLevelRegistersAnew()
    {
        Level();
        Play("click GuiController.ReturnToMenu");
        Assert.Equal("Menu", Scene);
        Play("tap 540 540");
        // The new level's player, not the first level's, is the one GameController now holds.
        Assert.Equal(Find<PlayerController>(), GameController.Instance.Player);
    }

    [Fact]
    public void CameraTerrainAndComboTextFollowThePlayer()
    {
        var player = Level();
        var camera = Find<CameraController>();
        Play("press E", "wait 300");
        var p = player.transform.position;
        // The terrain sits on the player's x, 8 below and 50 ahead; the camera stays within 10
        // behind; the combo text stays near y -4.
        Assert.Equal(new Vector3(p.x, -8, p.z + 50).ToString(), Find<TerrainController>().transform.position.ToString());
        Assert.InRange(camera.transform.position.z, p.z - 10, p.z);
        Assert.InRange(player.comboText.transform.position.y, -4.1f, -3.9f);
        Assert.True(Find<FrustrumViewer>().GetComponent<Camera>());
        Assert.Equal(player.gameObject, Find<WorldBender>().hero);
    }

    [Fact]
    public void SetMusicPosMovesPlaybackToItsShareOfTheClip()
    {
        Level();
        var music = Find<MusicController>();
        Play("press E", "wait 5");
        music.SetMusicPos(100);
        // 100 gives 600 / 3024 * 60, about 11.905 seconds into the clip.
        Assert.Equal(600f / 3024 * 60, music.audioSource.time, 3);
    }
}
