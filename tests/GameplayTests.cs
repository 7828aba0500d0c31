/*
 * Tests each mechanic of the example's Intro and Level scenes. Each test loads a scene, drives
 * input, contacts and positions, runs the frame loop for set times and asserts on components found
 * by tag. Engine, input, time and scene state are static and persist between tests, so every test
 * begins with Load, and gm is read again after each load. Timing assertions depend on the
 * 60-frames-per-second loop, where a duration becomes round(seconds × 60) frames.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using static Scenes;

// A test for each mechanic in the example's scenes; one class, as the engine's state is static.
public class GameplayTests
{
    const float Frame = Engine.frameLength;
    GameManager gm;

    static Rigidbody2D Body => Find<Rigidbody2D>("Player");

    /// <summary>
    /// Register drops the hook before adding it, so calling it in every test still builds each
    /// scene once. Both axes are zeroed because earlier tests leave them set. The one frame run
    /// after the load lets every live behaviour's Start run.
    /// </summary>
    void Load(string scene)
    {
        Scenes.Register();
        Hold("Horizontal", 0, 0);
        Hold("Vertical", 0, 0);
        SceneManager.LoadScene(scene);
        Engine.Run(Frame);
        gm = Find<GameManager>("GameManager");
    }

    static void Hold(string axis, float value, float seconds)
    {
        Input.SetAxis(axis, value);
        Engine.Run(seconds);
    }

    // Switches after 2 s: not at 1.9 s, but at 2.1 s.
    static void SwitchesAfterTwoSeconds(GameObject switched, bool active)
    {
        // 1.9 s is 114 frames, so the object has not switched yet. The extra 0.2 s brings the
        // total to 126 frames, or 2.1 s.
        Engine.Run(1.9f);
        Assert.Equal(!active, switched.activeSelf);
        Engine.Run(0.2f);
        Assert.Equal(active, switched.activeSelf);
    }

    [Fact]
    public void DialogueRevealsAtCpsClickSkipsPlayLoadsLevel()
    {
        // The Intro's GameManager, with no player, cameras or screens, starts too.
        Load("Intro");
        var preview = Find<DialoguePreview>("Dialogue");
        // Load already ran one frame, so the total is 30 frames, or 0.5 s. At a cps of 25, that is
        // 12.5 characters, and the test expects 12.
        Engine.Run(0.5f - Frame);
        Assert.Equal(12, preview.t.text.Length);
        Input.Press("mouse 0");
        Engine.Run(Frame);
        Assert.Equal(112, preview.t.text.Length);
        Engine.Run(2);
        Assert.Equal(preview.tmpTxt, preview.t.text);
        Assert.False(preview.enabled);
        Assert.True(preview.playBtn.activeSelf);
        gm.LoadLevel(1);
        Assert.Equal("Level", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void RunSetsVelocityFlipAndAnimatorHalvedOnLadder()
    {
        Load("Level");
        // With the axis at -1, the test expects a velocity of -5 and a flipped sprite, while the
        // animator's h is 1, the speed's size. On the ladder, the same input at +1 gives 2.5.
        Hold("Horizontal", -1, Frame);
        Assert.Equal(-5, Body.velocity.x);
        Assert.True(Find<SpriteRenderer>("Player").flipX);
        Assert.Equal(1, Find<Animator>("Player").GetFloat("h"));
        Scenes.Touch("OnTriggerEnter2D", "Ladder");
        Hold("Horizontal", 1, Frame);
        Assert.Equal(2.5f, Body.velocity.x);
    }

    [Fact]
    public void JumpOnlyWhileGroundedAndOncePerContact()
    {
        Load("Level");
        void Jump(float velocity)
        {
            Input.Press("Jump");
            Engine.Run(Frame);
            Assert.Equal(velocity, Body.velocity.y);
        }
        Scenes.Touch("OnCollisionEnter2D", "Ground");
        // The exit ends the contact, so the jump pressed next is expected to do nothing. A Stay
        // contact allows one jump at 20, and pressing again within the same contact leaves it at
        // 20.
        Scenes.Touch("OnCollisionExit2D", "Ground");
        Jump(0);
        Scenes.Touch("OnCollisionStay2D", "Ground");
        Jump(20);
        Jump(20);
    }

    [Fact]
    public void ClimbCapsSpeedSnapsToCellAndLeavingRestoresGravity()
    {
        Load("Level");
        // The player is placed inside the ladder's box, which spans x 5 to 6 and y 0 to 4. Grid
        // cell floor(5.2) = 5 is expected to snap the player to x 5.5.
        Scenes.Place("Player", 5.2f, 2.5f);
        Scenes.Touch("OnTriggerEnter2D", "Ladder");
        Hold("Vertical", 1, 0.2f);
        Assert.Equal(0, Body.gravityScale);
        Assert.Equal(4, Body.velocity.y);
        Assert.Equal(5.5f, Body.transform.position.x);
        Hold("Vertical", 0, Frame);
        Assert.Equal(0, Body.velocity.y);
        Hold("Vertical", 1, 0.2f);
        Hold("Horizontal", 1, Frame);
        Assert.Equal(new Vector2(27.5f, 4), Body.velocity);
        Scenes.Touch("OnTriggerExit2D", "Ladder");
        // One frame after leaving the ladder, gravity is back at 1 and only the held horizontal
        // input of 5 remains.
        Engine.Run(Frame);
        Assert.Equal(new Vector2(5, 0), Body.velocity);
        Assert.Equal(1, Body.gravityScale);
    }

    [Fact]
    public void GuardWalksToEachWaypointWaitsAndWraps()
    {
        Load("Level");
        var guard = Find<Enemy>("Enemy");
        // The durations add up to checkpoints at 1, 3, 4 and 9 s. The guard starts at x 14 between
        // waypoints 12 and 16. It is expected to be unflipped only at 4 s and not walking only at
        // 3 s.
        float[] seconds = { 1, 2, 1, 5 };
        float[] least = { 12.2f, 12.15f, 12.3f, 12.2f };
        float[] most = { 13, 12.25f, 14, 15.7f };
        for (int i = 0; i < 4; i++)
        {
            Engine.Run(seconds[i]);
            Assert.InRange(guard.transform.position.x, least[i], most[i]);
            Assert.Equal(i != 2, guard.GetComponent<SpriteRenderer>().flipX);
            Assert.Equal(i != 1, guard.GetComponent<Animator>().GetBool("walking"));
        }
    }

    [Fact]
    public void GuardSeesPlayerAheadUnlessWallBetween()
    {
        Load("Level");
        Scenes.Place("Player", 9, 1);
        // The wall at x 11 stands between the player at x 9 and the guard. A ray meets the nearest
        // box, so the wall's box is hit first. Moving the wall back to x 19 lets the guard see the
        // player within one frame.
        Scenes.Place("Wall", 11, 1.5f);
        Engine.Run(0.5f);
        Assert.Null(gm.failedCamera.Follow);
        Scenes.Place("Wall", 19, 1.5f);
        Engine.Run(Frame);
        Assert.Equal(Find<Enemy>("Enemy").transform, gm.failedCamera.Follow);
    }

    [Fact]
    public void TouchingGuardEndsGameFacingPlayer()
    {
        Load("Level");
        Scenes.Place("Player", 16, 1);
        Scenes.Touch("OnCollisionEnter2D", "Enemy");
        Assert.False(Find<SpriteRenderer>("Enemy").flipX);
        Assert.Equal(Find<Enemy>("Enemy").transform, gm.failedCamera.Follow);
    }

    [Fact]
    public void GameOverStopsPlayerThenShowsFailedScreen()
    {
        Load("Level");
        Hold("Horizontal", 1, Frame);
        Scenes.Touch("OnCollisionEnter2D", "Enemy");
        Assert.False(gm.mainCamera.activeSelf);
        Assert.False(Find<Player>("Player").enabled);
        Assert.Equal(0, Body.velocity.x);
        Assert.Equal(0, Find<Animator>("Player").GetFloat("h"));
        SwitchesAfterTwoSeconds(gm.failedScreen, true);
    }

    [Fact]
    public void WinTurnsWinCameraOnThenShowsScreen()
    {
        Load("Level");
        Scenes.Touch("OnTriggerEnter2D", "Finish");
        Assert.True(gm.winCamera.activeSelf);
        SwitchesAfterTwoSeconds(gm.winScreen, true);
    }

    [Fact]
    public void LevelStartResetsTimeAndDropsIntroCamera()
    {
        // Time scale is static, so it is zeroed here to check that starting the Level sets it back
        // to 1.
        Time.timeScale = 0;
        Load("Level");
        Assert.Equal(1, Time.timeScale);
        Assert.False(gm.winCamera.activeSelf);
        SwitchesAfterTwoSeconds(gm.introCamera, false);
    }

    [Fact]
    public void PauseStopsGameTimeSoNoScreenShows()
    {
        Load("Level");
        Scenes.Touch("OnTriggerEnter2D", "Finish");
        gm.Pause();
        // While paused, deltaTime is frameLength × 0, so waits in scaled time do not run down
        // during these 3 s.
        Engine.Run(3);
        gm.Resume();
        SwitchesAfterTwoSeconds(gm.winScreen, true);
    }

    [Fact]
    public void RestartReloadsLoadLevelLoadsByIndexQuitAppQuits()
    {
        Load("Level");
        gm.Restart();
        // Restart clears the scene, and the build hook makes a new GameManager.
        Assert.NotSame(gm, Find<GameManager>("GameManager"));
        Assert.Equal("Level", SceneManager.GetActiveScene().name);
        bool quit = false;
        // The handler stays on the static event for the rest of the run.
        Application.quitting += () => quit = true;
        gm.QuitApp();
        Assert.True(quit);
        gm.LoadLevel(0);
        Assert.Equal("Intro", SceneManager.GetActiveScene().name);
    }
}
