/*
 * Drives level 1 through the shared `Host` and `Level` harness to check drawing and erasing, with
 * the mouse, the Shift key, the Draw and Erase buttons and touch strokes. Each test loads the
 * level, switches a mode with `Level.Press`, feeds pointer input frame by frame and then inspects
 * the tagged dots, the `LineScript` objects, ink, eraser count and time scale.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class DrawingTests : GameTest
{
    [Fact]
    public void DrawButtonDragLaysDotsUnderOneLineAndSpendsInk()
    {
        GameObject player = LoadLevel();
        // Shift and a held mouse outside draw mode must lay no dots, which the empty "Dot" query
        // checks.
        Host.SetMouse(Camera.main.WorldToScreenPoint(Vector3.zero), true);
        Host.Frame(0.02f);
        Host.SetKeys(KeyCode.LeftShift);
        Level.Play(0.04f);
        Assert.Empty(GameObject.FindGameObjectsWithTag("Dot"));
        Host.SetMouse(Camera.main.WorldToScreenPoint(Vector3.zero), false);
        Host.SetKeys();
        Host.Frame(0.02f);
        Host.SetKeys(KeyCode.LeftShift);
        Host.Frame(0.02f);
        Host.SetKeys();
        Level.Press("Draw");
        // Draw mode stops time and hides the "Left" button; pressing Draw again brings both back.
        Assert.Equal(0, Time.timeScale);
        Assert.Null(GameObject.Find("Left"));
        Level.Drag(new Vector3(-2, 0, 0), new Vector3(1, 0, 0));
        GameObject[] dots = GameObject.FindGameObjectsWithTag("Dot");
        // A drag from x = -2 to x = 1 is expected to give 20 dots under one root, and 100 - 20 ×
        // 0.035 = 99.3 ink left.
        Assert.Equal(20, dots.Length);
        Assert.All(dots, d => Assert.Same(dots[0].transform.root, d.transform.root));
        Assert.Equal(100 - 20 * 0.035f, player.GetComponent<DrawingScript>().ink, 3);
        Level.Press("Draw");
        Assert.Equal(1, Time.timeScale);
        Assert.NotNull(GameObject.Find("Left"));
        // The ink bar shows ink over 100, so 99.3 ink gives a fill of about 0.993.
        Assert.Equal(player.GetComponent<DrawingScript>().ink / 100, GameObject.Find("Ink").GetComponent<Image>().fillAmount, 3);
    }

    [Fact]
    public void EraseSpendsAnEraserATurnAndTakesTheTouchedLineWhileOneIsLeft()
    {
        GameObject player = LoadLevel();
        Level.Press("Draw");
        Level.Drag(new Vector3(-2, -1.95f, 0), new Vector3(-1.2f, -1.95f, 0));
        Level.Drag(new Vector3(1.5f, -1.95f, 0), new Vector3(2.5f, -1.95f, 0));
        Level.Press("Draw");
        // With only one eraser, entering erase mode spends it, so the counter reads "0x" before
        // anything is touched.
        player.GetComponent<DrawingScript>().erasers = 1;
        Level.Press("Erase");
        Assert.Equal("0x", GameObject.Find("ErasersCount").GetComponent<Text>().text);
        Vector3 at = Camera.main.WorldToScreenPoint(new Vector3(-1.5f, -1.6f, 0));
        Host.SetMouse(at, true);
        Host.Frame(0.02f);
        // The touch at (-1.5, -1.6) is near the left line only, so every remaining dot lies right
        // of x = 1.
        Assert.All(GameObject.FindGameObjectsWithTag("Dot"), d => Assert.True(d.transform.position.x > 1));
        Assert.NotEmpty(Object.FindObjectsOfType<Sparks>());
        Assert.NotNull(GameObject.Find("Eraser(Clone)"));
        Host.SetMouse(at, false);
        Host.Frame(0.02f);
        Level.Press("Erase");
        Assert.Equal(1, Time.timeScale);
        Assert.Null(GameObject.Find("Eraser(Clone)"));
        // With no erasers left, erase mode is entered again, and a touch on the right line must
        // leave its dots in place.
        Level.Press("Erase");
        Level.Drag(new Vector3(2, -1.6f, 0), new Vector3(2, -1.6f, 0));
        Assert.NotEmpty(GameObject.FindGameObjectsWithTag("Dot"));
    }

    [Fact]
    public void LeavingAModeFixesLinesOnGroundAndLetsOthersFallWeighted()
    {
        LoadLevel();
        Level.Play(0.3f);
        Level.Press("Draw");
        Level.Drag(new Vector3(-2, -1.95f, 0), new Vector3(-1.2f, -1.95f, 0));
        Level.Drag(new Vector3(1.5f, 0, 0), new Vector3(2.5f, 0, 0));
        // Sorted by height: `lines[0]` is the line drawn on the ground at y = -1.95, and
        // `lines[1]` is the one drawn in the air at y = 0.
        GameObject[] lines = Object.FindObjectsOfType<LineScript>().Select(l => l.gameObject).OrderBy(l => l.transform.position.y).ToArray();
        // A hinge is added so the test can see that leaving the mode strips it from the grounded
        // line.
        lines[0].AddComponent<HingeJoint2D>().connectedAnchor = lines[0].transform.position;
        Level.Press("Draw");
        Assert.Null(lines[0].GetComponent<HingeJoint2D>());
        Assert.Null(lines[0].GetComponent<Rigidbody2D>());
        // A line that is not fixed gets 0.05 mass per dot.
        Assert.Equal(lines[1].transform.GetComponentsInChildren<Dot>().Length * 0.05f, lines[1].GetComponent<Rigidbody2D>().mass, 4);
        Vector3 fixedAt = lines[0].transform.position;
        // The downward push makes the air line land within the second of play, after which its
        // `AudioSource` is expected to be playing.
        lines[1].GetComponent<Rigidbody2D>().velocity = new Vector2(0, -12);
        Level.Play(1);
        Assert.Equal(fixedAt, lines[0].transform.position);
        Assert.True(lines[1].transform.position.y < -1);
        Assert.True(lines[1].GetComponent<AudioSource>().isPlaying);
    }

    [Fact]
    public void EachTouchStrokeDrawsItsOwnLineAndATouchErasesOnlyCloseLines()
    {
        LoadLevel();
        Level.Press("Draw");
        Stroke(new Vector3(-2, 0, 0), new Vector3(-1, 0, 0), TouchPhase.Moved);
        Stroke(new Vector3(1, 0, 0), new Vector3(2, 0, 0), TouchPhase.Moved);
        Assert.Equal(2, Object.FindObjectsOfType<LineScript>().Length);
        Level.Press("Draw");
        Level.Press("Erase");
        // Both strokes ran along y = 0; a touch 0.4 above leaves both lines, while 0.2 above takes
        // one, so the erase reach lies between those distances.
        Stroke(new Vector3(-1.5f, 0.4f, 0), new Vector3(-1.5f, 0.4f, 0), TouchPhase.Began);
        Assert.Equal(2, Object.FindObjectsOfType<LineScript>().Length);
        Stroke(new Vector3(-1.5f, 0.2f, 0), new Vector3(-1.5f, 0.2f, 0), TouchPhase.Began);
        Assert.Single(Object.FindObjectsOfType<LineScript>());
    }

    static void Stroke(Vector3 from, Vector3 to, TouchPhase phase)
    {
        // Adding 0.1 in floats may stop the loop just short of t = 1, so the closing `Ended` touch
        // is sent at `to` itself.
        for (float t = 0; t <= 1; t += 0.1f)
        {
            Host.SetTouch(Camera.main.WorldToScreenPoint(from + (to - from) * t), phase);
            Host.Frame(0.02f);
        }
        Host.SetTouch(Camera.main.WorldToScreenPoint(to), TouchPhase.Ended);
        Host.Frame(0.02f);
        // Clearing the touch keeps the next stroke or mouse input from seeing a stale finger.
        Host.ClearTouch();
    }
}
