// The host's part for level 1: the prefabs the level loads and the scene "1", built in code with blank art, as
// Unity would build them from the project's scene and prefab files.
using System;
using UnityEngine;
using UnityEngine.UI;

public static class Level
{
    public const float GroundTop = -2f;

    public static void Register()
    {
        Host.Prefab("Sparks", () => Make("Sparks", null).AddComponent<Sparks>().gameObject);
        Host.Prefab("UI/WinUI", () => Menu("WinUI", "Next", "MainMenu"));
        Host.Prefab("UI/FailedUI", () => Menu("FailedUI", "Restart", "CheckPoint"));
        Host.Prefab("UI/PauseUI", () => Menu("PauseUI", "Resume", "MainMenu"));
        GameObject dot = Host.Prefab(null, () =>
        {
            GameObject d = Make("Dot", null);
            d.tag = "Dot";
            d.layer = LayerMask.NameToLayer("Dot");
            d.AddComponent<CircleCollider2D>().radius = 0.1f;
            d.AddComponent<SpriteRenderer>();
            d.AddComponent<Dot>();
            return d;
        });
        GameObject line = Host.Prefab(null, () =>
        {
            GameObject l = Make("Line", null);
            l.AddComponent<Rigidbody2D>();
            l.AddComponent<LineScript>();
            l.AddComponent<AudioSource>();
            return l;
        });
        GameObject eraser = Host.Prefab(null, () => Make("Eraser", null).AddComponent<SpriteRenderer>().gameObject);
        Host.AddScene("1", () => Scene(dot, line, eraser));
    }

    static void Scene(GameObject dot, GameObject line, GameObject eraser)
    {
        GameObject cam = Make("Main Camera", null);
        cam.tag = "MainCamera";
        cam.transform.position = new Vector3(0, 0, -10);
        cam.AddComponent<Camera>();
        Make("Backdrop", null).AddComponent<BoxCollider>().size = new Vector3(100, 100, 1);
        Make("GameManager", null).AddComponent<GameManager>();
        Ground(-3.5f, 5);
        Ground(3.5f, 5);
        GameUI();

        GameObject player = Make("Player", null);
        player.tag = "Player";
        player.transform.position = new Vector3(-4, GroundTop + 0.5f, 0);
        Make("groundCheck", player).transform.localPosition = new Vector3(0, -0.6f, 0);
        Make("groundCheck2", player).transform.localPosition = new Vector3(-0.3f, -0.6f, 0);
        Make("groundCheck3", player).transform.localPosition = new Vector3(0.3f, -0.6f, 0);
        Make("FrontCheck1", player).transform.localPosition = new Vector3(0.55f, 0.3f, 0);
        Make("FrontCheck2", player).transform.localPosition = new Vector3(0.55f, -0.3f, 0);
        player.AddComponent<Rigidbody2D>();
        player.AddComponent<CircleCollider2D>().radius = 0.5f;
        player.AddComponent<Animator>();
        player.AddComponent<AudioSource>();
        PlayerHealth health = player.AddComponent<PlayerHealth>();
        health.damageClip = Clip("damage");
        health.deathClip = Clip("death");
        DrawingScript drawing = player.AddComponent<DrawingScript>();
        drawing.dot = dot;
        drawing.container = line;
        drawing.eraserPrefab = eraser;
        player.AddComponent<PlayerControl>().jumpClip = Clip("jump");
        player.GetComponent<PlayerControl>().maxSpeed = 4;

        GameObject ink = Make("InkDrop", null);
        ink.transform.position = new Vector3(3, GroundTop + 0.5f, 0);
        CircleCollider2D inkArea = ink.AddComponent<CircleCollider2D>();
        inkArea.radius = 0.3f;
        inkArea.isTrigger = true;
        ink.AddComponent<InkDrop>().collectedClip = Clip("ink");

        GameObject flag = Make("Flag", null);
        flag.transform.position = new Vector3(5, GroundTop + 1, 0);
        BoxCollider2D flagArea = flag.AddComponent<BoxCollider2D>();
        flagArea.size = new Vector2(0.5f, 2);
        flagArea.isTrigger = true;
        flag.AddComponent<Flag>();
    }

    static void Ground(float x, float width)
    {
        GameObject ground = Make("Ground", null);
        ground.tag = "Ground";
        ground.layer = LayerMask.NameToLayer("Ground");
        ground.transform.position = new Vector3(x, GroundTop - 0.5f, 0);
        ground.AddComponent<BoxCollider2D>().size = new Vector2(width, 1);
    }

    /// <summary>
    /// The in-game canvas: ink and health bars, the erase counter, the buttons and the draw-mode overlays.
    /// </summary>
    static void GameUI()
    {
        GameObject ui = Make("GameUI", null);
        ui.tag = "GameUI";
        ui.AddComponent<Canvas>();
        ui.AddComponent<AudioSource>();
        ui.AddComponent<Animator>();
        UI handlers = ui.AddComponent<UI>();
        Make("Ink", ui).AddComponent<Image>();
        Make("Health", ui).AddComponent<Image>();
        Make("DrawModeImage", ui).AddComponent<Image>().color = Color.clear;
        Make("DrawModeImage1", ui).AddComponent<Image>().color = Color.clear;
        foreach (string name in new[] { "Erase", "Pause", "Left", "Right", "Jump", "Draw" })
        {
            GameObject button = Make(name, ui);
            button.AddComponent<Image>();
            button.AddComponent<Button>();
            button.AddComponent<GameUIButton>();
        }
        Make("ErasersCount", ui.transform.Find("Erase").gameObject).AddComponent<Text>();
        ui.transform.Find("Pause").GetComponent<Button>().onClick.AddListener(handlers.PauseUnpause);
    }

    /// <summary>
    /// A screen spawned from Resources/UI, tagged with its name, with its buttons wired to its UI handlers.
    /// </summary>
    static GameObject Menu(string name, params string[] buttons)
    {
        GameObject screen = Make(name, null);
        screen.tag = name;
        screen.AddComponent<Canvas>();
        screen.AddComponent<AudioSource>();
        UI handlers = screen.AddComponent<UI>();
        foreach (string button in buttons)
        {
            Button b = Make(button, screen).AddComponent<Button>();
            switch (button)
            {
                case "Next": b.onClick.AddListener(handlers.Next); break;
                case "MainMenu": b.onClick.AddListener(handlers.MainMenu); break;
                case "Restart": b.onClick.AddListener(handlers.Restart); break;
                case "CheckPoint": b.onClick.AddListener(handlers.LoadCheckPoint); break;
                case "Resume": b.onClick.AddListener(handlers.PauseUnpause); break;
            }
        }
        return screen;
    }

    /// <summary>
    /// Frames of 0.02 s for that long.
    /// </summary>
    public static void Play(float seconds)
    {
        for (float t = 0; t < seconds - 0.001f; t += 0.02f)
        {
            Host.Frame(0.02f);
        }
    }

    /// <summary>
    /// A tap on one of the game canvas's buttons, as the EventSystem would send it.
    /// </summary>
    public static void Press(string button)
    {
        GameUIButton b = GameObject.FindGameObjectWithTag("GameUI").transform.Find(button).GetComponent<GameUIButton>();
        b.OnPointerDown(null);
        Host.Frame(0.02f);
        b.OnPointerUp(null);
        Host.Frame(0.02f);
    }

    /// <summary>
    /// A mouse drag between two world points, 0.1 units a frame, then the button is let go.
    /// </summary>
    public static void Drag(Vector3 from, Vector3 to)
    {
        int steps = Math.Max(1, (int)(Vector3.Distance(from, to) / 0.1f));
        for (int i = 0; i <= steps; i++)
        {
            Host.SetMouse(Camera.main.WorldToScreenPoint(from + (to - from) * ((float)i / steps)), true);
            Host.Frame(0.02f);
        }
        Host.SetMouse(Camera.main.WorldToScreenPoint(to), false);
        Host.Frame(0.02f);
    }

    public static GameObject Make(string name, GameObject parent)
    {
        GameObject go = new GameObject(name);
        if (parent != null)
        {
            go.transform.SetParent(parent.transform, false);
        }
        return go;
    }

    public static AudioClip Clip(string name)
    {
        return AudioClip.Create(name, 1, 1, 44100, false);
    }
}
