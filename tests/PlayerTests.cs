/*
 * Exercises the player in level 1: movement and jumping from UI buttons and keys, pausing, fall
 * damage, death, the failed screen and checkpoint respawn, and the ink and health limits. Most
 * tests first play for one second, so that earlier hits are outside the one-second window in which
 * `TakeDamage` ignores new damage. `DieAndPressCheckPoint` kills the player, waits past the
 * failed-screen delay and presses the failed screen's CheckPoint button.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PlayerTests : GameTest
{
    [Fact]
    public void LeftButtonMovesCappedFacingLeftReleaseStopsAndStandingIdles()
    {
        GameObject player = LoadLevel();
        Rigidbody2D body = player.GetComponent<Rigidbody2D>();
        GameUIButton left = GameObject.Find("Left").GetComponent<GameUIButton>();
        left.OnPointerDown(null);
        Level.Play(0.2f);
        // After 0.2 s of holding, speed is between 4 and about 7 leftward, with the sprite
        // mirrored to face left.
        Assert.InRange(body.velocity.x, -7.01f, -4);
        Assert.Equal(-1, player.transform.localScale.x);
        left.OnPointerUp(null);
        Host.Frame(0.02f);
        Assert.Equal(Vector2.zero, body.velocity);
        Animator anim = player.GetComponent<Animator>();
        // An idle animation must not start by about 4.5 s of standing, but must have started by
        // about 5.1 s.
        Level.Play(4.5f);
        Assert.False(anim.GetBool("Idle1") || anim.GetBool("Idle2") || anim.GetBool("Idle3"));
        Level.Play(0.6f);
        Assert.True(anim.GetBool("Idle1") || anim.GetBool("Idle2") || anim.GetBool("Idle3"));
    }

    [Fact]
    public void SpaceJumpsFromTheGroundWithItsClipAndTheJumpButtonNotInTheAir()
    {
        GameObject player = LoadLevel();
        Rigidbody2D body = player.GetComponent<Rigidbody2D>();
        Host.SetKeys(KeyCode.Space);
        Host.Frame(0.02f);
        // A ground jump sets the vertical speed to exactly 8.5 and plays the jump clip.
        Assert.Equal(8.5f, body.velocity.y);
        Assert.Same(player.GetComponent<PlayerControl>().jumpClip, player.GetComponent<AudioSource>().clip);
        Assert.True(player.GetComponent<AudioSource>().isPlaying);
        Host.SetKeys();
        Level.Play(0.2f);
        float rising = body.velocity.y;
        Level.Press("Jump");
        // Pressing Jump in the air adds no lift, so gravity keeps lowering the upward speed.
        Assert.True(body.velocity.y < rising);
    }

    [Fact]
    public void PauseButtonAndEscapeTogglePauseButEscapeCannotResumeWhileDrawing()
    {
        LoadLevel();
        Canvas canvas = GameObject.FindWithTag("GameUI").GetComponent<Canvas>();
        canvas.transform.Find("Pause").GetComponent<Button>().onClick.Invoke();
        Host.Frame(0.02f);
        Assert.Equal(0, Time.timeScale);
        Assert.False(canvas.enabled);
        Assert.NotNull(GameObject.FindWithTag("PauseUI"));
        Host.SetKeys(KeyCode.Escape);
        Host.Frame(0.02f);
        Host.SetKeys();
        Assert.Equal(1, Time.timeScale);
        Assert.True(canvas.enabled);
        Assert.Null(GameObject.FindWithTag("PauseUI"));
        Level.Press("Draw");
        // In draw mode time is already stopped; Escape must neither resume it nor open the pause
        // screen.
        Host.SetKeys(KeyCode.Escape);
        Host.Frame(0.02f);
        Assert.Equal(0, Time.timeScale);
        Assert.Null(GameObject.FindWithTag("PauseUI"));
    }

    [Fact]
    public void HardLandingHurtsTwiceItsSpeedAndDeathStopsThePlayerThenFailsAfterTwoGameSeconds()
    {
        GameObject player = LoadLevel();
        PlayerHealth health = player.GetComponent<PlayerHealth>();
        Rigidbody2D body = player.GetComponent<Rigidbody2D>();
        Level.Play(1);
        player.transform.position = new Vector3(-4, 0, 0);
        body.velocity = new Vector2(0, -20);
        Level.Play(0.2f);
        // Landing at about 20 units per second costs twice that speed, so health ends between 100
        // - 42 = 58 and 100 - 40 = 60.
        Assert.InRange(health.health, 100 - 2 * 21f, 100 - 2 * 20f);
        Assert.Equal(health.health / 100, GameObject.Find("Health").GetComponent<Image>().fillAmount, 3);
        Level.Play(1);
        body.velocity = new Vector2(3, 5);
        health.TakeDamage(health.health);
        Assert.Equal(Vector2.zero, body.velocity);
        Assert.False(player.GetComponent<PlayerControl>().enabled);
        Assert.True(player.GetComponent<Animator>().GetBool("Death"));
        // The failed screen waits 2 s of scaled time: 1.5 s, then 1 s paused that does not count,
        // then 0.6 s brings it to 2.1 s.
        Level.Play(1.5f);
        Time.timeScale = 0;
        Level.Play(1);
        Assert.Null(GameObject.FindWithTag("FailedUI"));
        Time.timeScale = 1;
        Level.Play(0.6f);
        Assert.NotNull(GameObject.FindWithTag("FailedUI"));
    }

    [Fact]
    public void PassedCheckpointRestoresItsInkErasersAndHealthThereAfterDeath()
    {
        GameObject player = LoadLevel();
        GameObject checkpoint = Spawn("Checkpoint", new Vector3(-3, -1.5f, 0), 0.3f);
        checkpoint.tag = "CheckPoint";
        checkpoint.AddComponent<Checkpoint>();
        DrawingScript drawing = player.GetComponent<DrawingScript>();
        PlayerHealth health = player.GetComponent<PlayerHealth>();
        Level.Play(1);
        health.TakeDamage(30);
        // These values are set before the walk right passes the checkpoint at x = -3, so that the
        // checkpoint records 40 ink, 2 erasers and 70 health; the later 10 and 0 must be undone.
        drawing.ink = 40;
        drawing.erasers = 2;
        GameUIButton right = GameObject.Find("Right").GetComponent<GameUIButton>();
        right.OnPointerDown(null);
        Level.Play(0.4f);
        right.OnPointerUp(null);
        drawing.ink = 10;
        drawing.erasers = 0;
        DieAndPressCheckPoint(health);
        Assert.Equal(checkpoint.transform.position, player.transform.position);
        // Respawn restores the values recorded at the checkpoint, along with its position, the
        // player's controls and the game canvas.
        Assert.Equal(new[] { 40f, 2, 70 }, new[] { drawing.ink, drawing.erasers, health.health });
        Assert.True(drawing.enabled && player.GetComponent<PlayerControl>().enabled);
        Assert.True(GameObject.FindWithTag("GameUI").GetComponent<Canvas>().enabled);
        Host.Frame(0.02f);
        Assert.Null(GameObject.FindWithTag("FailedUI"));
    }

    [Fact]
    public void CheckPointButtonWithNoCheckpointPassedReloadsTheLevelAfterHalfASecond()
    {
        GameObject player = LoadLevel();
        // The checkpoint at x = 3 is never reached, so the CheckPoint button falls back to
        // reloading the level.
        Spawn("Checkpoint", new Vector3(3, -1.5f, 0), 0.3f).AddComponent<Checkpoint>().tag = "CheckPoint";
        DieAndPressCheckPoint(player.GetComponent<PlayerHealth>());
        Level.Play(0.4f);
        Assert.True(player != null);
        Level.Play(0.2f);
        // The old player is destroyed between 0.4 s and 0.6 s, and the reloaded scene holds a new
        // one.
        Assert.True(player == null);
        Assert.NotNull(Player);
    }

    [Fact]
    public void InkStaysWithin0And100AndHealthCapsAt100()
    {
        GameObject player = LoadLevel();
        DrawingScript drawing = player.GetComponent<DrawingScript>();
        PlayerHealth health = player.GetComponent<PlayerHealth>();
        drawing.ink = 150;
        health.health = 150;
        Host.Frame(0.02f);
        // Out-of-range values are pulled back within one frame: ink to between 0 and 100, and
        // health down to 100.
        Assert.Equal(100, drawing.ink);
        Assert.Equal(100, health.health);
        drawing.ink = -5;
        Host.Frame(0.02f);
        Assert.Equal(0, drawing.ink);
    }

    [Fact]
    public void TakeDamageIgnoresHitsWithinOneSecondOfTheLastOne()
    {
        PlayerHealth health = LoadLevel().GetComponent<PlayerHealth>();
        Level.Play(1);
        health.TakeDamage(10);
        Level.Play(0.9f);
        health.TakeDamage(10);
        // The second hit comes 0.9 s after the first and is ignored, while a hit 1.1 s after the
        // first counts.
        Assert.Equal(90, health.health);
        Level.Play(0.2f);
        health.TakeDamage(10);
        Assert.Equal(80, health.health);
    }

    static void DieAndPressCheckPoint(PlayerHealth health)
    {
        // The first second of play is waited out so the killing hit is outside the damage window,
        // and 2.1 s then passes the failed-screen delay.
        Level.Play(1);
        health.TakeDamage(health.health);
        Level.Play(2.1f);
        GameObject.FindWithTag("FailedUI").transform.Find("CheckPoint").GetComponent<Button>().onClick.Invoke();
    }
}
