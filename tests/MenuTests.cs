/*
 * Checks the menu and meta-game layer: the persistent `GameManager` and its save file, level
 * buttons, scene-changing `UI` handlers, tutorial steps and hints, and ad pacing. `Menus`
 * registers named scenes whose loads are recorded in `loaded`, and hooks the private interstitial
 * so that its closes increment `shows`. `Click` then runs one `UI` handler and checks the scene
 * reached, the half-second delay and the ad count. Prefabs are built in code through
 * `Host.Prefab`, using the `Tutorial`, `Part` and `LevelButton` helpers.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using GoogleMobileAds.Api;
using UniRx;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class MenuTests : GameTest
{
    /// <summary>
    /// Counts interstitial closes, raised through the handler that `Menus` attaches.
    /// </summary>
    int shows;
    /// <summary>
    /// Scene names in load order, cleared by `Click` before each handler runs.
    /// </summary>
    readonly List<string> loaded = new List<string>();

    [Fact]
    public void GameManagerOutlivesSceneLoadsAndReadsBackItsSave()
    {
        LoadLevel();
        GameManager first = GameManager.control;
        first.level[3] = true;
        first.lastlevel = 3;
        first.Save();
        SceneManager.LoadScene("1");
        Level.Play(0.1f);
        // Reloading a scene must keep the same `GameManager.control`, with no second instance left
        // behind.
        Assert.Same(first, GameManager.control);
        Assert.Single(GameManager.FindObjectsOfType<GameManager>());
        string data = Application.persistentDataPath;
        // The reset wipes the engine but not the data path, which is restored so that a fresh
        // `GameManager` reads the file written by `Save`.
        Host.Reset();
        Host.DataPath = data;
        new GameObject("GameManager").AddComponent<GameManager>();
        Host.Frame(0.02f);
        Assert.NotSame(first, GameManager.control);
        Assert.True(GameManager.control.level[3]);
        Assert.False(GameManager.control.level[2]);
        Assert.Equal(3, GameManager.control.lastlevel);
    }

    [Fact]
    public void LevelButtonsShowDoneOpenAndLockedFromProgress()
    {
        new GameObject("GameManager").AddComponent<GameManager>();
        GameManager.control.level[1] = true;
        Sprite done = Sprite.Create(new Texture2D(1, 1), new Rect(0, 0, 1, 1), Vector2.zero);
        Sprite closed = Sprite.Create(new Texture2D(1, 1), new Rect(0, 0, 1, 1), Vector2.zero);
        // Only level 1 is marked done, so the buttons for levels 1, 2 and 3 cover the done, open
        // and locked cases in turn.
        Image doneImage = LevelButton(1, done, closed);
        Image openImage = LevelButton(2, done, closed);
        Image lockedImage = LevelButton(3, done, closed);
        Assert.Same(done, doneImage.sprite);
        Assert.Equal(Color.white, doneImage.color);
        Assert.True(doneImage.transform.parent.GetComponent<Button>().interactable);
        // The open level's image is cleared from its starting red, with no sprite asserted, and
        // the button stays clickable.
        Assert.Equal(Color.clear, openImage.color);
        Assert.True(openImage.transform.parent.GetComponent<Button>().interactable);
        Assert.Same(closed, lockedImage.sprite);
        Assert.False(lockedImage.transform.parent.GetComponent<Button>().interactable);
    }

    [Fact]
    public void MenuButtonsLoadTheirScenesAfterHalfASecondRestoringTimeAndCountingAds()
    {
        Menus();
        // Each row gives the start scene, the handler, the expected target and the running count
        // of closed interstitials; `LoadLevel(2)` and `Next` from level 14 each raise it by one.
        Click("2", ui => ui.Restart(), "2", 0);
        Click("2", ui => ui.MainMenu(), "StartScene", 0);
        Click("StartScene", ui => ui.LoadLevel(2), "2", 1);
        Click("StartScene", ui => ui.HowTo(), "TutorialTouch", 1);
        Click("StartScene", ui => ui.LoadLevel("Levels"), "Levels", 1);
        Click("14", ui => ui.Next(), "StartScene", 2);
        Click("1", ui => ui.Next(), "2", 2);
        // The direct `ShowAd` call is the third to show an interstitial in this test.
        GameManager.control.ShowAd();
        Assert.Equal(3, shows);

        Host.Prefab("UI/TouchTutorialUI", () => new GameObject("TouchTutorialUI"));
        UI menu = new GameObject("UI").AddComponent<UI>();
        Time.timeScale = 0;
        menu.Controls();
        Host.Frame(0.02f);
        Assert.Equal(1, Time.timeScale);
        Assert.NotNull(GameObject.Find("TouchTutorialUI(Clone)"));
        // `Controls` spawns the touch tutorial UI, restarts time and destroys its own `UI` object,
        // which Unity's `==` then reports as null.
        Assert.True(menu == null);

        bool quit = false;
        Action onQuit = () => quit = true;
        // The handler is removed again right away, because the host's static event would otherwise
        // keep it into later tests.
        Application.quitting += onQuit;
        new GameObject("UI").AddComponent<UI>().Quit();
        Application.quitting -= onQuit;
        Assert.True(quit);
    }

    [Fact]
    public void PlayGoesToTheTutorialUntilLevelOneIsDoneThenToTheNextLevelOrTheLevelList()
    {
        Menus();
        // With level 1 not yet done, Play from the start scene goes to the touch tutorial, and
        // from either tutorial it goes to level 1; only the touch tutorial's Play counts an ad.
        Click("StartScene", ui => ui.Play(), "TutorialTouch", 0);
        Click("TutorialKeyBoard", ui => ui.Play(), "1", 0);
        Click("TutorialTouch", ui => ui.Play(), "1", 1);
        GameManager.control.level[1] = true;
        GameManager.control.lastlevel = 3;
        // Once level 1 is done, Play opens the level after `lastlevel` (3 gives "4"), while
        // `lastlevel` 14 leads to the level list.
        Click("StartScene", ui => ui.Play(), "4", 1);
        GameManager.control.lastlevel = 14;
        Click("StartScene", ui => ui.Play(), "Levels", 1);
    }

    [Fact]
    public void TouchTutorialStepsFollowThePlayersDrawingAndErasing()
    {
        GameObject player = LoadLevel();
        // The drawing prefab is swapped for a bare `LineForTutorial` line, so the tutorial follows
        // the lines the player makes.
        player.GetComponent<DrawingScript>().container = Host.Prefab(null, () =>
        {
            GameObject line = new GameObject("Line");
            line.AddComponent<Rigidbody2D>();
            line.AddComponent<LineForTutorial>();
            return line;
        });
        Tutorial<Tutorial01>((t, g) => { t.touchImage = Part<Image>(g); t.pressText = Part<Text>(g); });
        Tutorial<Tutorial02>((t, g) => { });
        Tutorial<Tutorial03>((t, g) => { t.img1 = Part<Image>(g); t.txt3 = Part<Text>(g); });
        Tutorial<Tutorial04>((t, g) => { });
        Tutorial<Tutorial05>((t, g) =>
        {
            t.zoomTxt = Part<Text>(g);
            t.lefthand = Part<RectTransform>(g);
            t.leftInit = Part<RectTransform>(g);
            t.leftEnd = Part<RectTransform>(g);
            t.righthand = Part<RectTransform>(g);
            t.rightInit = Part<RectTransform>(g);
            t.rightEnd = Part<RectTransform>(g);
        });
        Tutorial<Tutorial06>((t, g) => { t.btnGo = Part<Button>(g); t.txtReady = Part<Text>(g); });
        // The controller gets a fresh button and container; `Shown` reads the container's
        // children, so exactly one step must be present at each check.
        GameObject canvas = Level.Make("TutorialCanvas", null);
        TutorialSceneController tutorial = canvas.AddComponent<TutorialSceneController>();
        tutorial.startAgain = Part<Button>(canvas);
        tutorial.tutorialContainer = Part<RectTransform>(canvas);
        MessageBroker.Default.Publish(Message.Create("InstantiateTutorial", "Tutorial01"));
        Host.Frame(0.02f);
        Assert.Equal("Tutorial01(Clone)", Shown(tutorial));
        Level.Press("Draw");
        Assert.Equal("Tutorial02(Clone)", Shown(tutorial));
        Level.Drag(new Vector3(-1, 0, 0), new Vector3(1, 0, 0));
        Level.Press("Draw");
        Assert.Equal("Tutorial03(Clone)", Shown(tutorial));
        LineForTutorial line = GameObject.FindObjectsOfType<LineForTutorial>()[0];
        Assert.Equal(line.transform.GetComponentsInChildren<Dot>().Length * 0.05f, line.GetComponent<Rigidbody2D>().mass, 4);
        // Entering erase mode goes to step 4, and leaving it without erasing goes back to step 3.
        Level.Press("Erase");
        Assert.Equal("Tutorial04(Clone)", Shown(tutorial));
        Level.Press("Erase");
        Assert.Equal("Tutorial03(Clone)", Shown(tutorial));
        Level.Press("Erase");
        // The zero-length drag at the origin erases the tutorial line, and leaving erase mode then
        // advances to step 5.
        Level.Drag(Vector3.zero, Vector3.zero);
        Level.Press("Erase");
        Assert.Equal("Tutorial05(Clone)", Shown(tutorial));
        // Step 5 lasts for roughly 3 s of play: it is still shown at 2.9 s and replaced by step 6
        // by 3.1 s.
        Level.Play(2.9f);
        Assert.Equal("Tutorial05(Clone)", Shown(tutorial));
        Level.Play(0.2f);
        Assert.Equal("Tutorial06(Clone)", Shown(tutorial));
        Scene scene = SceneManager.GetActiveScene();
        GameObject.Find("Tutorial06(Clone)").GetComponent<Tutorial06>().btnGo.onClick.Invoke();
        Level.Play(0.5f);
        // The new scene has the same name as the old one, so the test compares `Scene` values to
        // prove a reload happened.
        Assert.True(SceneManager.GetActiveScene() != scene);
        Assert.Equal("1", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void TutorialCallerSpawnsOnceTipsExpireHandsBlinkAndTheTouchHandFollowsTheMouse()
    {
        GameObject player = LoadLevel();
        Host.Prefab("UI/Tip", () => new GameObject("Tip").AddComponent<TutorialUI>().gameObject);
        // The trigger sits on the player, so the caller fires within 0.1 s and removes itself.
        Spawn("Caller", player.transform.position, 0.5f).AddComponent<TutorialCaller>().type = "Tip";
        Level.Play(0.1f);
        Assert.Null(GameObject.Find("Caller"));
        // The tip is still up about 4.9 s after the caller was placed and gone about 0.3 s later.
        Level.Play(4.8f);
        Assert.Single(GameObject.FindObjectsOfType<TutorialUI>());
        Level.Play(0.3f);
        Assert.Empty(GameObject.FindObjectsOfType<TutorialUI>());

        SpriteRenderer blink = Level.Make("TutorialHand", null).AddComponent<SpriteRenderer>();
        blink.gameObject.AddComponent<TutorialHand>();
        Level.Play(0.5f);
        // The hand fades to near zero alpha after half a second and is back near full alpha half a
        // second after that.
        Assert.InRange(blink.color.a, 0, 0.05f);
        Level.Play(0.5f);
        Assert.InRange(blink.color.a, 0.95f, 1);

        RectTransform screen = Level.Make("Canvas", null).AddComponent<RectTransform>();
        screen.position = new Vector3(400, 300, 0);
        screen.sizeDelta = new Vector2(800, 600);
        GameObject hand = Level.Make("Hand", screen.gameObject);
        Image image = hand.AddComponent<Image>();
        TouchScript touch = hand.AddComponent<TouchScript>();
        touch.ParentRT = screen;
        touch.MyRect = hand.AddComponent<RectTransform>();
        touch.MyRect.sizeDelta = new Vector2(100, 100);
        Host.SetMouse(new Vector3(500, 350, 0), true);
        Host.Frame(0.02f);
        // The hand sits at the mouse minus the canvas centre: (500 - 400, 350 - 300) = (100, 50).
        Assert.Equal(new Vector3(100, 50, 0), hand.transform.localPosition);
        Assert.Equal(1, image.color.a);
        Host.SetMouse(new Vector3(790, 10, 0), true);
        Host.Frame(0.02f);
        // Near the corner, the raw offset (390, -290) is pulled back to (347.5, -247.5), inside
        // the 800 × 600 canvas.
        Assert.Equal(new Vector3(347.5f, -247.5f, 0), hand.transform.localPosition);
        Host.SetMouse(new Vector3(790, 10, 0), false);
        Host.Frame(0.02f);
        // Releasing the mouse hides the hand by zeroing its alpha.
        Assert.Equal(0, image.color.a);
    }

    [Fact]
    public void EveryThirdShowAdShowsTheInterstitialAndARewardedAdStartsTheCooldown()
    {
        Menus();
        GameManager.control.ShowAd();
        GameManager.control.ShowAd();
        // Only every third `ShowAd` call shows the interstitial: calls 3 and 6 make one show each.
        Assert.Equal(0, shows);
        GameManager.control.ShowAd();
        Assert.Equal(1, shows);
        GameManager.control.ShowAd();
        GameManager.control.ShowAd();
        GameManager.control.ShowAd();
        Assert.Equal(2, shows);

        UnityAdsManager ads = new GameObject("Ads").AddComponent<UnityAdsManager>();
        int shown = 0;
        using (MessageBroker.Default.Receive<Message>().Where(m => m.id == "AdShown").Subscribe(m => shown++))
        {
            Time.timeScale = 0;
            MessageBroker.Default.Publish(Message.Create("ShowRewardedVideo", null));
            // One 1-second frame is run at timeScale 0, after which the test expects the cooldown
            // timer at 89.
            Host.Frame(1);
        }
        Assert.Equal(1, shown);
        Assert.Equal(89, ads.timer, 3);
        Assert.True(ads.isRewardedVideoAvailable());
    }

    /// <summary>
    /// Named scenes in build order, each load of them listed, and a started GameManager whose interstitial's
    /// shows are counted.
    /// </summary>
    void Menus()
    {
        Host.AddScene("StartScene", () => loaded.Add("StartScene"));
        for (int i = 1; i <= 14; i++)
        {
            string name = i.ToString();
            Host.AddScene(name, () => loaded.Add(name));
        }
        foreach (string name in new[] { "Levels", "TutorialTouch", "TutorialKeyBoard" })
        {
            Host.AddScene(name, () => loaded.Add(name));
        }
        new GameObject("GameManager").AddComponent<GameManager>();
        Host.Frame(0.02f);
        // `interstitial` is private, so it is read by reflection; the count increases on
        // `OnAdClosed`, not on show.
        FieldInfo field = typeof(GameManager).GetField("interstitial", BindingFlags.NonPublic | BindingFlags.Instance);
        ((InterstitialAd)field.GetValue(GameManager.control)).OnAdClosed += (s, e) => shows++;
    }

    /// <summary>
    /// A menu handler called in a scene at timeScale 0: time runs again, and the scene changes once after 0.5 s.
    /// </summary>
    void Click(string from, Action<UI> click, string to, int adsShown)
    {
        SceneManager.LoadScene(from);
        // One frame lets the scene finish loading before `loaded` is cleared, so only loads caused
        // by the click are recorded.
        Host.Frame(0.02f);
        loaded.Clear();
        UI ui = new GameObject("UI").AddComponent<UI>();
        Time.timeScale = 0;
        click(ui);
        Assert.Equal(1, Time.timeScale);
        // 0.48 s plus 0.02 s brings play time to exactly 0.5 s; the `UI` object must still exist
        // just before that point and be gone just after.
        Level.Play(0.48f);
        Assert.True(ui != null);
        Level.Play(0.02f);
        Assert.True(ui == null);
        // Exactly one load is expected, so a handler that loads twice fails here.
        Assert.Equal(new[] { to }, loaded);
        Assert.Equal(to, SceneManager.GetActiveScene().name);
        Assert.Equal(adsShown, shows);
    }

    static Image LevelButton(int number, Sprite done, Sprite closed)
    {
        GameObject prefab = Host.Prefab(null, () =>
        {
            GameObject button = new GameObject("Level" + number);
            // The child image starts red, so any colour the `LevelButton` assigns can be seen.
            Level.Make("Image", button).AddComponent<Image>().color = new Color(1, 0, 0, 1);
            button.AddComponent<Button>();
            LevelButton script = button.AddComponent<LevelButton>();
            script.number = number;
            script.done = done;
            script.closed = closed;
            return button;
        });
        // The button's own setup is driven by the instance made here, and the inner image is
        // returned for checks.
        return ((GameObject)UnityEngine.Object.Instantiate(prefab)).transform.Find("Image").GetComponent<Image>();
    }

    static void Tutorial<T>(Action<T, GameObject> wire) where T : MonoBehaviour
    {
        // Each step prefab is registered under "Tutorials/" plus the type name, and its instances
        // appear in the container as "<Name>(Clone)".
        Host.Prefab("Tutorials/" + typeof(T).Name, () =>
        {
            GameObject step = new GameObject(typeof(T).Name);
            step.AddComponent<RectTransform>();
            wire(step.AddComponent<T>(), step);
            return step;
        });
    }

    static T Part<T>(GameObject parent) where T : Component
    {
        // Each part is a new child named after its component type.
        return Level.Make(typeof(T).Name, parent).AddComponent<T>();
    }

    static string Shown(TutorialSceneController tutorial)
    {
        List<string> names = new List<string>();
        foreach (Transform step in tutorial.tutorialContainer)
        {
            names.Add(step.name);
        }
        // Step names are joined with commas, so two steps shown at once would not match a single
        // expected name.
        return string.Join(",", names);
    }
}
