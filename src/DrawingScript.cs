/*
 * Lets the player draw and erase physical lines. Draw mode and eraser mode each stop the game with
 * Time.timeScale 0 and hide the controls. While drawing, a mouse or one-finger drag lays dot
 * prefabs 0.15 units apart under a container, costs ink, and absorbs any other line the pointer
 * passes over. Eraser mode costs one eraser and destroys each line whose dots come near the
 * pointer, with sparks. Leaving either mode raises Calculate so dots can anchor to the ground. UI
 * buttons reach this class through MessageBroker, and UIBut blocks input while one is held.
 */
using UnityEngine;
using UnityEngine.UI;
using UniRx;

public class DrawingScript : MonoBehaviour {

    public delegate void CalcDelegate();
    /// <summary>
    /// Raised by ButtonReleased when a mode ends; each enabled Dot subscribes to it so it can check
    /// for Ground beneath itself.
    /// </summary>
    public static event CalcDelegate Calculate;

    public GameObject eraserPrefab;
    /// <summary>
    /// The single eraser cursor, created on the first press and afterwards only shown or hidden.
    /// </summary>
    private GameObject eraser;
    public GameObject container;
    public GameObject dot;
    private Image inkBar;
    private Text erCount;
    /// <summary>
    /// Container of the line being drawn. When it is null, the next touch starts a new line, and
    /// the next mouse press either picks up the line under it or starts one.
    /// </summary>
    private GameObject cont;

    /// <summary>
    /// World position of the last dot placed; the next 0.15 step is measured from here.
    /// </summary>
    private Vector3 position;

    private bool drawmode;
    private bool erasermode;
    /// <summary>
    /// True between the UIButtonPressed and UIButtonReleased messages. Drawing and erasing are
    /// skipped meanwhile, so pressing a button does not also draw or erase.
    /// </summary>
    private bool UIBut;
    [HideInInspector]
    public float ink;
    [HideInInspector]
    public int erasers;

    private CompositeDisposable disposable;

    public bool drawmodeProp
    {
        get
        {
            return drawmode;
        }
    }

    public bool eraserModeProp
    {
        get
        {
            return erasermode;
        }
    }

    void OnEnable()
    {
        // A new CompositeDisposable is made on each enable, so subscriptions disposed in OnDisable
        // are renewed if the object is enabled again.
        disposable = new CompositeDisposable();

        MessageBroker.Default.Receive<Message>()
            .Where(msg => msg.id == "UIButtonPressed")
            .Subscribe(msg => OnMessage(msg))
            .AddTo(disposable);

        MessageBroker.Default.Receive<Message>()
            .Where(msg => msg.id == "UIButtonReleased")
            .Subscribe(msg => OnMessage(msg))
            .AddTo(disposable);
    }

    void OnDisable()
    {
        // Disposing ends both subscriptions, so no message reaches OnMessage while this object is
        // disabled.
        disposable.Dispose();
    }

    // Use this for initialization
    void Start()
    {
        erasermode = false;
        drawmode = false;
        UIBut = false;
        ink = 100f;
        erasers = 5;
        // The GameUI object with children Ink and Erase/ErasersCount must exist when Start runs;
        // otherwise these chained lookups throw.
        inkBar = GameObject.FindGameObjectWithTag("GameUI").transform.FindChild("Ink").GetComponent<Image>();
        erCount = GameObject.FindGameObjectWithTag("GameUI").transform.FindChild("Erase").transform.FindChild("ErasersCount").GetComponent<Text>();
    }
	
	// Update is called once per frame
	void Update ()
    {
        // The dot-placing loops below do not check the remaining ink, so one long stroke can take
        // it below zero. It is brought back into the 0 to 100 range at the start of the next
        // frame.
        if (ink > 100)
        {
            ink = 100f;
        }

        if (ink < 0)
        {
            ink = 0;
        }

        // For example, 5 erasers show as "5x", and ink 42 fills the bar to 0.42.
        erCount.text = erasers + "x";
        inkBar.fillAmount = ink / 100;

        if (Input.GetKeyDown(KeyCode.LeftShift))
        {
            DrawMode();
        }

        // Drawing needs draw mode, no UI button held and ink above zero. The mouse branch and the
        // touch branch below can both run in the same frame.
        if (drawmode && !UIBut && ink > 0)
        {
            if (Input.GetMouseButton(0))
            {
                // A fresh press forgets the previous line first, so a press away from every line
                // never extends the last stroke.
                if (Input.GetMouseButtonDown(0))
                {
                    cont = null;
                    Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
                    RaycastHit hit;

                    // Physics.Raycast is the 3D query, so a press counts only where a 3D collider
                    // lies under the pointer; the 2D search then runs at that hit point.
                    if (Physics.Raycast(ray, out hit))
                    {
                        Collider2D[] cols = Physics2D.OverlapCircleAll(new Vector2(hit.point.x, hit.point.y), 0.17f);

                        if (cols != null)
                        {
                            foreach (Collider2D cl in cols)
                            {
                                // When several lines are within 0.17, the last Dot in the array
                                // decides which line is continued.
                                if (cl.tag == "Dot")
                                {
                                    cont = cl.transform.root.gameObject;
                                }
                            }
                        }

                        if (cont == null)
                        {
                            cont = Instantiate(container, hit.point, Quaternion.identity) as GameObject;
                            // SetParent(null) keeps the container a scene root, so cont.transform
                            // equals the root that its dots report.
                            cont.transform.SetParent(null);
                        }
                        GameObject dt = Instantiate(dot, hit.point, Quaternion.identity) as GameObject;
                        ink -= 0.035f;
                        dt.transform.parent = cont.transform;
                        // The hit point becomes the anchor for the held-button steps in later
                        // frames.
                        position = hit.point;
                    }
                }

                else
                {
                    Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
                    RaycastHit hit;

                    // A stroke with no line to add to, as when its press missed, draws nothing.
                    if (cont != null && Physics.Raycast(ray, out hit))
                    {
                        // Each pass adds one dot 0.15 units from the last one toward the pointer,
                        // until the pointer is within about 0.224 (squared 0.05). Example: with
                        // the last dot at x 0 and the pointer at x 0.4, dots go to 0.15 and 0.30;
                        // the remaining squared distance is then 0.01, which is below 0.05, so the
                        // loop stops.
                        while (Vector3.SqrMagnitude(hit.point - position) >= 0.05f)
                        {
                            // The search is centred on the pointer, not on the new dot, so every
                            // pass checks the same spot.
                            Collider2D[] cols = Physics2D.OverlapCircleAll(new Vector2(hit.point.x, hit.point.y), 0.17f);

                            if (cols != null)
                            {
                                foreach (Collider2D cl in cols)
                                {
                                    if (cl.tag == "Dot")
                                    {
                                        // Another line under the pointer is merged into this one.
                                        // Its root loses its joint, body, LineScript and audio,
                                        // then becomes a child of cont, so it moves as part of
                                        // this line. Once reparented, its root is cont, so later
                                        // passes skip it.
                                        if (cl.transform.root != cont.transform)
                                        {
                                            if (cl.transform.root.GetComponent<HingeJoint2D>() != null)
                                            {
                                                Destroy(cl.transform.root.GetComponent<HingeJoint2D>());
                                            }

                                            if (cl.transform.root.GetComponent<Rigidbody2D>() != null)
                                            {
                                                Destroy(cl.transform.root.GetComponent<Rigidbody2D>());
                                            }

                                            if (cl.transform.root.GetComponent<LineScript>() != null)
                                            {
                                                Destroy(cl.transform.root.GetComponent<LineScript>());
                                            }

                                            if (cl.transform.root.GetComponent<AudioSource>() != null)
                                            {
                                                Destroy(cl.transform.root.GetComponent<AudioSource>());
                                            }

                                            cl.transform.root.SetParent(cont.transform);
                                        }
                                    }
                                }
                            }
                            // Normalize gives a unit vector toward the pointer, so each new dot
                            // lies exactly 0.15 from the previous one.
                            Vector3 newPos = position + 0.15f * Vector3.Normalize(hit.point - position);
                            GameObject dt = Instantiate(dot, newPos, Quaternion.identity) as GameObject;
                            ink -= 0.035f;
                            dt.transform.parent = cont.transform;
                            position = newPos;
                        }
                    }
                }
            }

            // The touch path starts a new line on the first Moved frame without looking for an
            // existing line nearby.
            if (Input.touchCount == 1)
            {
                if (Input.GetTouch(0).phase == TouchPhase.Moved)
                {
                    Ray ray = Camera.main.ScreenPointToRay(Input.GetTouch(0).position);
                    RaycastHit hit;

                    if (Physics.Raycast(ray, out hit))
                    {
                        Collider2D[] cols = Physics2D.OverlapCircleAll(new Vector2(hit.point.x, hit.point.y), 0.17f);

                        if (cont == null)
                        {
                            cont = Instantiate(container, hit.point, Quaternion.identity) as GameObject;
                            cont.transform.SetParent(null);
                            // Only the first dot of a touch stroke is placed here; later Moved
                            // frames take the else branch.
                            GameObject dt = Instantiate(dot, hit.point, Quaternion.identity) as GameObject;
                            ink -= 0.035f;
                            dt.transform.parent = cont.transform;
                            position = hit.point;
                        }

                        else
                        {
                            // Touch steps stop sooner, once the finger is within about 0.316
                            // (squared 0.1). With the last dot at 0 and the finger at 0.4, one dot
                            // goes to 0.15; the squared gap of 0.0625 then ends the loop, where
                            // the mouse path would add a second dot.
                            while (Vector3.SqrMagnitude(hit.point - position) >= 0.1f)
                            {
                                // cols was found once before the loop, at the finger's position.
                                if (cols != null)
                                {
                                    foreach (Collider2D cl in cols)
                                    {
                                        if (cl.tag == "Dot")
                                        {
                                            if (cl.transform.root != cont.transform)
                                            {
                                                if (cl.transform.root.GetComponent<HingeJoint2D>() != null)
                                                {
                                                    Destroy(cl.transform.root.GetComponent<HingeJoint2D>());
                                                }

                                                if (cl.transform.root.GetComponent<Rigidbody2D>() != null)
                                                {
                                                    Destroy(cl.transform.root.GetComponent<Rigidbody2D>());
                                                }

                                                if (cl.transform.root.GetComponent<LineScript>() != null)
                                                {
                                                    Destroy(cl.transform.root.GetComponent<LineScript>());
                                                }

                                                if (cl.transform.root.GetComponent<AudioSource>() != null)
                                                {
                                                    Destroy(cl.transform.root.GetComponent<AudioSource>());
                                                }

                                                cl.transform.root.SetParent(cont.transform);
                                            }
                                        }
                                    }
                                }
                                Vector3 newPos = position + 0.15f * Vector3.Normalize(hit.point - position);
                                GameObject dt = Instantiate(dot, newPos, Quaternion.identity) as GameObject;
                                ink -= 0.035f;
                                dt.transform.parent = cont.transform;
                                position = newPos;
                            }

                        }
                    }
                }

                // Clearing cont when the touch ends makes the next touch start a separate line.
                if (Input.GetTouch(0).phase == TouchPhase.Ended)
                {
                    cont = null;
                }
            }
        }

        // The count drops when erase mode starts, so the last eraser still works for that session
        // at zero.
        if (erasermode && !UIBut && erasers >= 0)
        {
            // Touch erasing: Began shows the cursor, Moved drags it and Ended hides it. The sweep
            // for lines below runs in every phase, so a finger held still keeps erasing.
            if (Input.touchCount == 1)
            {
                Ray ray = Camera.main.ScreenPointToRay(Input.GetTouch(0).position);
                RaycastHit hit;
                if (Physics.Raycast(ray, out hit))
                {
                    if (Input.GetTouch(0).phase == TouchPhase.Began)
                    {
                        if (eraser == null)
                        {
                            eraser = Instantiate(eraserPrefab, hit.point, Quaternion.identity) as GameObject;
                        }

                        else
                        {
                            eraser.SetActive(true);
                        }
                    }

                    else if (Input.GetTouch(0).phase == TouchPhase.Moved)
                    {
                        if (eraser != null)
                        {
                            eraser.transform.position = hit.point;
                        }
                    }

                    else if (Input.GetTouch(0).phase == TouchPhase.Ended)
                    {
                        if (eraser != null)
                        {
                            eraser.SetActive(false);
                        }
                    }

                    // A radius of 0.25 around the touch point; any Dot collider inside removes its
                    // whole line, not only that dot.
                    Collider2D[] cols = Physics2D.OverlapCircleAll(new Vector2(hit.point.x, hit.point.y), 0.25f);

                    if (cols != null)
                    {
                        foreach (Collider2D cl in cols)
                        {
                            if (cl.tag == "Dot")
                            {
                                Transform[] childTransforms = cl.transform.root.GetComponentsInChildren<Transform>();
                                // This local hides the position field, so the drawing anchor is
                                // left alone. Starting from the origin, sparks appear only at dots
                                // more than about 0.707 (squared 0.5) from the previous spark,
                                // which spaces them out along the line.
                                Vector3 position = Vector3.zero;
                                foreach (Transform tr in childTransforms)
                                {
                                    if (tr.tag == "Dot" && Vector3.SqrMagnitude(position - tr.transform.position) > 0.5f)
                                    {
                                        position = tr.transform.position;
                                        Instantiate(Resources.Load("Sparks"), tr.transform.position, Quaternion.identity);
                                    }
                                }

                                // The root is the line's container, so every dot of the line is
                                // destroyed with it.
                                Destroy(cl.transform.root.gameObject);
                            }
                        }
                    }
                }
            }

            // The release frame is taken too, so that the eraser is hidden.
            if (Input.GetMouseButton(0) || Input.GetMouseButtonUp(0))
            {
                Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
                RaycastHit hit;
                if (Physics.Raycast(ray, out hit))
                {
                    // Down shows or creates the cursor, Up hides it, and frames in between move
                    // it; the sweep below runs in all three cases.
                    if (Input.GetMouseButtonDown(0))
                    {
                        if (eraser == null)
                        {
                            eraser = Instantiate(eraserPrefab, hit.point, Quaternion.identity) as GameObject;
                        }

                        else
                        {
                            eraser.SetActive(true);
                        }
                    }

                    else if (Input.GetMouseButtonUp(0))
                    {
                        if (eraser != null)
                        {
                            eraser.SetActive(false);
                        }
                    }

                    else
                    {
                        if (eraser != null)
                        {
                            eraser.transform.position = hit.point;
                        }
                    }

                    // The mouse sweep uses a wider radius, 0.45, than the touch sweep.
                    Collider2D[] cols = Physics2D.OverlapCircleAll(new Vector2(hit.point.x, hit.point.y), 0.45f);

                    if (cols != null)
                    {
                        foreach (Collider2D cl in cols)
                        {
                            if (cl.tag == "Dot")
                            {
                                Transform[] childTransforms = cl.transform.root.GetComponentsInChildren<Transform>();
                                Vector3 position = Vector3.zero;
                                foreach (Transform t in childTransforms)
                                {
                                    if (t.tag == "Dot" && Vector3.SqrMagnitude(position - t.transform.position) > 0.5f)
                                    {
                                        position = t.transform.position;
                                        Instantiate(Resources.Load("Sparks"), t.transform.position, Quaternion.identity);
                                    }
                                }

                                Destroy(cl.transform.root.gameObject);
                            }
                        }
                    }
                }
            }
        }
	}

    public void DrawMode()
    {
        // Entering is refused while time is already stopped, which includes an open eraser mode,
        // so the two modes never run together.
        if (!drawmode)
        {
            if (Time.timeScale != 0)
            {
                drawmode = true;
                Time.timeScale = 0;
                GameObject.Find("DrawModeImage").GetComponent<Image>().color = new Color32(255, 255, 255, 50);
                GameObject.Find("DrawModeImage1").GetComponent<Image>().color = new Color32(255, 255, 255, 65);
                GameObject.FindGameObjectWithTag("GameUI").transform.FindChild("Pause").gameObject.SetActive(false);
                GameObject.FindGameObjectWithTag("GameUI").transform.FindChild("Left").gameObject.SetActive(false);
                GameObject.FindGameObjectWithTag("GameUI").transform.FindChild("Right").gameObject.SetActive(false);
                GameObject.FindGameObjectWithTag("GameUI").transform.FindChild("Jump").gameObject.SetActive(false);
                // Erase is hidden but Draw is not, so a "Draw" message can still end the mode.
                GameObject.FindGameObjectWithTag("GameUI").transform.FindChild("Erase").gameObject.SetActive(false);
            }
        }

        else
        {
            // Calculate is raised while time is still stopped, so lines touching Ground lose their
            // hinge and body before they can move.
            ButtonReleased();
            drawmode = false;
            Time.timeScale = 1;
            GameObject.Find("DrawModeImage").GetComponent<Image>().color = Color.clear;
            GameObject.Find("DrawModeImage1").GetComponent<Image>().color = Color.clear;
            GameObject.FindGameObjectWithTag("GameUI").transform.FindChild("Pause").gameObject.SetActive(true);
            GameObject.FindGameObjectWithTag("GameUI").transform.FindChild("Left").gameObject.SetActive(true);
            GameObject.FindGameObjectWithTag("GameUI").transform.FindChild("Right").gameObject.SetActive(true);
            GameObject.FindGameObjectWithTag("GameUI").transform.FindChild("Jump").gameObject.SetActive(true);
            GameObject.FindGameObjectWithTag("GameUI").transform.FindChild("Erase").gameObject.SetActive(true);
            GetComponent<PlayerControl>().ButtonUp();
        }
    }

    public void EraserMode()
    {
        if (!erasermode)
        {
            // Only with an eraser left.
            if (Time.timeScale != 0 && erasers > 0)
            {
                erasermode = true;
                // The eraser is spent on entering, not per line; one session can remove any number
                // of lines.
                erasers--;
                Time.timeScale = 0;
                GameObject.Find("DrawModeImage").GetComponent<Image>().color = new Color32(255, 255, 255, 50);
                GameObject.Find("DrawModeImage1").GetComponent<Image>().color = new Color32(255, 255, 255, 65);
                GameObject.FindGameObjectWithTag("GameUI").transform.FindChild("Pause").gameObject.SetActive(false);
                GameObject.FindGameObjectWithTag("GameUI").transform.FindChild("Left").gameObject.SetActive(false);
                GameObject.FindGameObjectWithTag("GameUI").transform.FindChild("Right").gameObject.SetActive(false);
                GameObject.FindGameObjectWithTag("GameUI").transform.FindChild("Jump").gameObject.SetActive(false);
                // Here Draw is hidden and Erase stays shown, the reverse of DrawMode.
                GameObject.FindGameObjectWithTag("GameUI").transform.FindChild("Draw").gameObject.SetActive(false);
            }
        }

        else
        {
            ButtonReleased();
            erasermode = false;
            // The cursor is hidden even if a press was still held when the mode ended.
            if (eraser != null)
            {
                eraser.SetActive(false);
            }
            Time.timeScale = 1;
            GameObject.Find("DrawModeImage").GetComponent<Image>().color = Color.clear;
            GameObject.Find("DrawModeImage1").GetComponent<Image>().color = Color.clear;
            GameObject.FindGameObjectWithTag("GameUI").transform.FindChild("Pause").gameObject.SetActive(true);
            GameObject.FindGameObjectWithTag("GameUI").transform.FindChild("Left").gameObject.SetActive(true);
            GameObject.FindGameObjectWithTag("GameUI").transform.FindChild("Right").gameObject.SetActive(true);
            GameObject.FindGameObjectWithTag("GameUI").transform.FindChild("Jump").gameObject.SetActive(true);
            GameObject.FindGameObjectWithTag("GameUI").transform.FindChild("Draw").gameObject.SetActive(true);
            GetComponent<PlayerControl>().ButtonUp();
        }
    }

    void OnMessage(Message msg)
    {
        if (msg.id == "UIButtonPressed")
        {
            // UIBut is set before the mode toggles, which blocks drawing and erasing until the
            // matching release message arrives.
            UIButtonPressed();
            string str = (string)msg.data;

            if (str == "Draw")
            {
                DrawMode();
            }

            if (str == "Erase")
            {
                EraserMode();
            }
        }

        if (msg.id == "UIButtonReleased")
        {
            UIButtonReleased();
        }
    }

    public void ButtonReleased()
    {
        // Invoking an event with no subscribers would throw a NullReferenceException, hence the
        // check.
        if (Calculate != null)
        {
            Calculate();
        }
    }

    public void UIButtonPressed()
    {
        UIBut = true;
    }

    public void UIButtonReleased()
    {
        UIBut = false;
    }

}
