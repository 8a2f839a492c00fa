/*
 * Runs short stretches of game time against a loaded level or hand-built objects, then checks what
 * pickups, hazards, enemies, coloured inks, level machinery and the goal flag do to the player,
 * drawn lines and the scene. Each test builds its objects with Spawn, Level.Make and AddComponent,
 * advances time with Level.Play or Host.Frame, and asserts on component state. Removal is checked
 * with Unity's overloaded ==, which makes a destroyed object compare equal to null. The helpers at
 * the end share the same pattern: Draw toggles draw mode around one drag and finds the new line by
 * its Dot tag, Erased waits for a line to vanish, and Collect waits for a pickup to be taken.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class WorldTests : GameTest
{
    [Fact]
    public void PickupsGiveHealthInkAndErasersThroughThePlayersAudioAndGo()
    {
        GameObject player = LoadLevel();
        PlayerHealth health = player.GetComponent<PlayerHealth>();
        DrawingScript drawing = player.GetComponent<DrawingScript>();
        // Starting values are set low so the gains can be measured: health goes from 40 to 90 and
        // ink from 30 to 80 across the three pickups.
        health.health = 40;
        drawing.ink = 30;
        // Every pickup is placed on the player, so it is touched in the next physics step.
        Heart heart = Spawn("Heart", player.transform.position, 0.3f).AddComponent<Heart>();
        heart.collectedClip = Level.Clip("heart");
        Collect(heart, heart.collectedClip);
        InkDrop ink = Spawn("Ink", player.transform.position, 0.3f).AddComponent<InkDrop>();
        ink.collectedClip = Level.Clip("ink");
        Collect(ink, ink.collectedClip);
        CollectibleEraser eraser = Spawn("Eraser", player.transform.position, 0.3f).AddComponent<CollectibleEraser>();
        eraser.collectedClip = Level.Clip("eraser");
        Collect(eraser, eraser.collectedClip);
        Assert.Equal(90, health.health);
        // The last argument is a precision of three decimal places, because ink is compared as a
        // floating-point value.
        Assert.Equal(80, drawing.ink, 3);
        Assert.Equal(10, drawing.erasers);
        // Collect checks each pickup's clip in turn, so this only shows that the last clip is
        // still playing.
        Assert.True(health.audioSource.isPlaying);
    }

    /// <summary>Each hit comes after TakeDamage's 1 s cooldown has run out.</summary>
    [Fact]
    public void DamageHurtsEveryStepInsideAndPinAndTumbleWeedHitOnce()
    {
        GameObject player = LoadLevel();
        PlayerHealth health = player.GetComponent<PlayerHealth>();
        // The one-second wait lets the damage cooldown lapse before the first hit. The same wait
        // is repeated before each later hazard.
        Level.Play(1);
        Pin pin = Spawn("Pin", player.transform.position, 0.2f).AddComponent<Pin>();
        Level.Play(0.04f);
        Assert.Equal(90, health.health);
        Level.Play(1);
        TumbleWeed weed = Spawn("Weed", player.transform.position, 0.2f).AddComponent<TumbleWeed>();
        Level.Play(0.04f);
        Assert.Equal(80, health.health);
        Assert.True(pin == null && weed == null);
        Level.Play(1);
        // The thorns overlap the player for the whole 1.5 s. That allows a hit at the start and
        // another once the 1 s cooldown ends, so health drops from 80 to 60.
        Spawn("Thorns", player.transform.position, 1).AddComponent<Damage>();
        Level.Play(1.5f);
        Assert.Equal(60, health.health);
    }

    [Fact]
    public void GameOverZoneRemovesThePlayerAndLayer11ObjectsAndShowsFailedUI()
    {
        GameObject player = LoadLevel();
        Spawn("Abyss", player.transform.position, 1).AddComponent<GameOver>();
        // The junk starts one unit above the player. Its Rigidbody2D is needed because Unity
        // reports 2D contacts only when one of the bodies has one.
        GameObject junk = Spawn("Junk", player.transform.position + Vector3.up, 0.2f);
        junk.layer = 11;
        junk.AddComponent<Rigidbody2D>();
        Level.Play(0.04f);
        Assert.True(player == null && junk == null);
        Assert.False(GameObject.FindGameObjectWithTag("GameUI").GetComponent<Canvas>().enabled);
        Assert.NotNull(GameObject.FindGameObjectWithTag("FailedUI"));
    }

    [Fact]
    public void HedgeHogAndEraserPatrolTurningAfterTheirLeg()
    {
        // Walker gives both enemies the same collider, body and animator, so the only difference
        // between them is the leg length of 3 or 2.
        HedgeHog hog = Walker<HedgeHog>();
        hog.distanceInOneDirection = 3;
        Eraser eraser = Walker<Eraser>();
        eraser.distanceInOneDirection = 2;
        // At 0.9 s both are still on their first, leftward leg, and the hog has not yet flipped
        // its sprite.
        Level.Play(0.9f);
        Assert.True(hog.GetComponent<Rigidbody2D>().velocity.x < 0 && eraser.GetComponent<Rigidbody2D>().velocity.x < 0);
        Assert.Equal(1, hog.transform.localScale.x);
        // By 1.1 s both enemies have turned and their x scale is mirrored, even though their legs
        // differ in length.
        Level.Play(0.2f);
        Assert.Equal(-1, hog.transform.localScale.x);
        Assert.Equal(-1, eraser.transform.localScale.x);
    }

    [Fact]
    public void HedgeHogDiesOnAHardImpact()
    {
        HedgeHog hog = Walker<HedgeHog>();
        hog.distanceInOneDirection = 3;
        Level.Play(0.2f);
        // The rock starts 1.5 units above the hog and moves at (-3, -20), so it lands well within
        // the 0.1 s of play that follows.
        Rigidbody2D rock = Spawn("Rock", hog.transform.position + Vector3.up * 1.5f, 0).AddComponent<Rigidbody2D>();
        rock.gameObject.AddComponent<CircleCollider2D>().radius = 0.4f;
        rock.velocity = new Vector2(-3, -20);
        Level.Play(0.1f);
        // Right after the impact the death animation flag is set and the script is disabled, but
        // the object still exists. It is gone within the next second.
        Assert.True(hog.GetComponent<Animator>().GetBool("Death"));
        Assert.False(hog.enabled);
        Assert.True(hog != null);
        Level.Play(1);
        Assert.True(hog == null);
    }

    [Fact]
    public void EraserEnemyEraserPhysicsAndLineDestroyerWipeTheWholeLineWithSparks()
    {
        LoadLevel();
        // The enemy starts to the right at x 3.5 and first moves left, as the patrol test shows,
        // so it passes over this line at x 1.5 to 2.5.
        GameObject line = Draw(new Vector3(1.5f, -1.9f, 0), new Vector3(2.5f, -1.9f, 0));
        Eraser enemy = Walker<Eraser>();
        enemy.transform.position = new Vector3(3.5f, -1.5f, 0);
        enemy.distanceInOneDirection = 4;
        // Each line must be erased before the next Draw. Otherwise Draw's tag lookup could find an
        // older line.
        Erased(line);
        // Each eraser object sits one unit below where its line is then drawn.
        Spawn("EraserPhysics", new Vector3(-0.5f, -1, 0), 0.3f).AddComponent<EraserPhysics>();
        Erased(Draw(new Vector3(-0.7f, 0, 0), new Vector3(-0.3f, 0, 0)));
        Spawn("LineDestroyer", new Vector3(0.5f, -1, 0), 0.3f).AddComponent<LineDestroyer>();
        Erased(Draw(new Vector3(0.3f, 0, 0), new Vector3(0.7f, 0, 0)));
    }

    [Fact]
    public void CannonAimsAndTriggersFireEveryFourSecondsAndShootsAPinWhenFireIsSet()
    {
        // The factory builds a Pin with a Rigidbody2D, so the shot's velocity can be read later.
        GameObject pin = Host.Prefab(null, () => Level.Make("Pin", null).AddComponent<Rigidbody2D>().gameObject.AddComponent<Pin>().gameObject);
        GameObject body = Spawn("Cannon", Vector3.zero);
        Animator anim = body.AddComponent<Animator>();
        AudioSource audio = body.AddComponent<AudioSource>();
        Cannon cannon = body.AddComponent<Cannon>();
        cannon.pin = pin;
        cannon.cannonTr = Level.Make("Barrel", body).transform;
        cannon.spawnPoint = Level.Make("Muzzle", body).transform;
        cannon.spawnPoint.localPosition = new Vector3(1, 1, 0);
        // The Fire flag is still off at 3.9 s and is on by 4.1 s. This brackets the four-second
        // period.
        Level.Play(3.9f);
        Assert.False(anim.GetBool("Fire"));
        Level.Play(0.2f);
        Assert.True(anim.GetBool("Fire"));
        // The muzzle sits at (1, 1) from the barrel, and aiming leaves a positive barrel angle
        // below 50 degrees.
        Assert.InRange(cannon.cannonTr.rotation.eulerAngles.z, 0.01f, 50);
        cannon.fire = true;
        Level.Play(0.04f);
        // Setting fire produces exactly one Pin in the scene. It appears within 0.1 of the muzzle
        // and moves right faster than 1 unit per second.
        Pin shot = Assert.Single(Object.FindObjectsOfType<Pin>());
        Assert.InRange(Vector3.Distance(shot.transform.position, cannon.spawnPoint.position), 0, 0.1f);
        Assert.True(shot.GetComponent<Rigidbody2D>().velocity.x > 1);
        Assert.True(audio.isPlaying);
    }

    [Fact]
    public void SparksSpawnPointVolcanoAndCloudKeepTheirTimes()
    {
        Level.Register();
        Object.Instantiate(Resources.Load("Sparks"));
        SpawnPoint spawner = Spawn("Spawner", Vector3.zero).AddComponent<SpawnPoint>();
        spawner.prefab = Host.Prefab(null, () => Level.Make("Weed", null).AddComponent<TumbleWeed>().gameObject);
        spawner.timePeriod = 1;
        Animator volcano = Effect<Volcano>();
        Animator cloud = Effect<Cloud>();
        // The times add up as follows. Sparks exist at 0.24 s and are gone by 0.28 s. With
        // timePeriod 1, weeds number one by 1.1 s and two by 2.2 s.
        Level.Play(0.24f);
        Assert.Single(Object.FindObjectsOfType<Sparks>());
        Level.Play(0.04f);
        Assert.Empty(Object.FindObjectsOfType<Sparks>());
        Level.Play(0.82f);
        Assert.Single(Object.FindObjectsOfType<TumbleWeed>());
        Level.Play(1.1f);
        Assert.Equal(2, Object.FindObjectsOfType<TumbleWeed>().Length);
        // The total reaches 9.9 s with neither effect acting. The volcano acts by 10.1 s, and the
        // cloud only by 30.1 s.
        Level.Play(7.7f);
        Assert.False(volcano.GetBool("Action") || cloud.GetBool("Action"));
        Level.Play(0.2f);
        Assert.True(volcano.GetBool("Action") && volcano.GetComponent<AudioSource>().isPlaying);
        Level.Play(20);
        Assert.True(cloud.GetBool("Action") && cloud.GetComponent<AudioSource>().isPlaying);
    }

    [Fact]
    public void GreenInkTurnsAFallingLineGreenAndFloatsItUp()
    {
        LoadLevel();
        // The drop sits one unit below the line drawn next, so the line only meets it after
        // leaving the drawing position.
        Spawn("GreenInk", new Vector3(0, -1, 0), 0.3f).AddComponent<GreenInkDrop>();
        GameObject line = Draw(new Vector3(-0.4f, 0, 0), new Vector3(0.4f, 0, 0));
        Level.Play(1);
        // Every dot's renderer must carry the green ink colour, not just the dot that touched the
        // drop.
        Assert.All(line.transform.GetComponentsInChildren<SpriteRenderer>(), d => Assert.Equal(new Color32(3, 113, 10, 255), d.color));
        Assert.InRange(line.GetComponent<Rigidbody2D>().velocity.y, 1.5f, 3);
    }

    /// <summary>LeftShift ends the mode inside a frame, so the anchored line has lost its body before the drop's trigger could see it.</summary>
    [Fact]
    public void LineDrawnAtRestThroughAGreenDropTurnsGreenWhenDrawModeEnds()
    {
        LoadLevel();
        Spawn("GreenInk", new Vector3(4, -1.8f, 0), 0.2f).AddComponent<GreenInkDrop>();
        // Holding LeftShift for one 0.02 s frame and then releasing it toggles the mode. The same
        // pair is repeated after the drag to end it.
        Host.SetKeys(KeyCode.LeftShift);
        Level.Play(0.02f);
        Host.SetKeys();
        // The line runs from x 3.4 to 4.6 at y -1.9, which passes through the drop at (4, -1.8).
        Level.Drag(new Vector3(3.4f, -1.9f, 0), new Vector3(4.6f, -1.9f, 0));
        Host.SetKeys(KeyCode.LeftShift);
        Level.Play(0.02f);
        Host.SetKeys();
        Level.Play(0.1f);
        // With no Rigidbody2D, only the drop's handling at mode end can have coloured the line.
        GameObject line = GameObject.FindGameObjectWithTag("Dot").transform.root.gameObject;
        Assert.Null(line.GetComponent<Rigidbody2D>());
        Assert.All(line.transform.GetComponentsInChildren<SpriteRenderer>(), d => Assert.Equal(new Color32(3, 113, 10, 255), d.color));
    }

    [Fact]
    public void RedInkTurnsALineRedAndItHurtsThePlayer()
    {
        GameObject player = LoadLevel();
        // This wait clears the damage cooldown, so the red line's hit registers as 100 to 90.
        Level.Play(1);
        Spawn("RedInk", new Vector3(-4, -0.4f, 0), 0.3f).AddComponent<RedInkDrop>();
        GameObject line = Draw(new Vector3(-4.4f, 0.3f, 0), new Vector3(-3.6f, 0.3f, 0));
        Level.Play(1);
        Assert.All(line.transform.GetComponentsInChildren<SpriteRenderer>(), d => Assert.Equal(new Color32(137, 17, 5, 255), d.color));
        Assert.Equal(90, player.GetComponent<PlayerHealth>().health);
        // Pressing Draw twice enters and leaves draw mode again. Afterwards every dot of the red
        // line carries a Damage component.
        Level.Press("Draw");
        Level.Press("Draw");
        Assert.Equal(line.transform.GetComponentsInChildren<Dot>().Length, line.transform.GetComponentsInChildren<Damage>().Length);
    }

    [Fact]
    public void InkSpotHingesAFallingLineWhereItIs()
    {
        LoadLevel();
        Spawn("InkSpot", new Vector3(0, -0.5f, 0), 0.2f).AddComponent<InkSpot>();
        GameObject line = Draw(new Vector3(-0.4f, 0, 0), new Vector3(0.4f, 0, 0));
        Level.Play(2);
        Assert.NotNull(line.GetComponent<HingeJoint2D>());
        // After two seconds every dot stays between y -0.8 and -0.2, around the spot at y -0.5, so
        // the hinge holds the line where it met the spot.
        Assert.All(line.transform.GetComponentsInChildren<Dot>(), d => Assert.InRange(d.transform.position.y, -0.8f, -0.2f));
    }

    [Fact]
    public void LeverOpensTrapDoorsAndStartsWheelsOfItsIdOnce()
    {
        GameObject player = LoadLevel();
        Vector3 at = player.transform.position;
        GameObject lever = Spawn("Lever", at, 0.3f);
        Level.Make("LeverHandle", lever);
        lever.AddComponent<AudioSource>();
        // Only objects with id 2 should respond. The second trap door keeps its default id and
        // must not move.
        lever.AddComponent<Lever>().lever_id = 2;
        TrapDoor door = Spawn("Door", Vector3.up).AddComponent<TrapDoor>();
        door.trapDoorID = 2;
        TrapDoor other = Spawn("Other", Vector3.up).AddComponent<TrapDoor>();
        Wheel2 wheel = Spawn("Wheel", Vector3.up).AddComponent<Wheel2>();
        wheel.wheelID = 2;
        wheel.angle = 90;
        wheel.dir = 1;
        // 3.5 s gives the door time to turn to 270 degrees, checked to one decimal place, and the
        // wheel time to reach its 90 degree angle.
        Level.Play(3.5f);
        Assert.Equal(270, door.transform.localRotation.eulerAngles.z, 1);
        Assert.Equal(0, other.transform.localRotation.eulerAngles.z);
        Assert.InRange(wheel.transform.rotation.eulerAngles.z, 89.9f, 91);
        Assert.True(lever.GetComponent<AudioSource>().isPlaying);
        // The door is reset and the player walks away and back. The door staying at 0 shows the
        // lever acts only the first time.
        door.transform.localRotation = Quaternion.identity;
        player.transform.position = at + new Vector3(2, 0, 0);
        Level.Play(0.1f);
        player.transform.position = at;
        Level.Play(0.1f);
        Assert.Equal(0, door.transform.localRotation.eulerAngles.z);
    }

    [Fact]
    public void WheelCapsItsSpinAt30EitherWay()
    {
        Rigidbody2D wheel = Spawn("Wheel", Vector3.zero).AddComponent<Rigidbody2D>();
        wheel.gameObject.AddComponent<Wheel>();
        // -100 is clamped to -30 within one 0.04 s step, while 20 is inside the limit and stays
        // unchanged.
        wheel.angularVelocity = -100;
        Level.Play(0.04f);
        Assert.Equal(-30, wheel.angularVelocity);
        wheel.angularVelocity = 20;
        Level.Play(0.04f);
        Assert.Equal(20, wheel.angularVelocity);
    }

    [Fact]
    public void BreakableBlockStructureFallsApartOnAHardHitWithSparks()
    {
        Level.Register();
        GameObject wall = Spawn("Wall", Vector3.zero);
        // Three blocks are stacked at local heights 0, 1 and 2 under one parent, so a single hit
        // can break up the whole structure.
        for (int i = 0; i < 3; i++)
        {
            GameObject block = Level.Make("Block", wall);
            block.transform.localPosition = new Vector3(0, i, 0);
            block.AddComponent<BoxCollider2D>();
            block.AddComponent<BreakableBlock>();
        }
        GameObject rock = Spawn("Rock", new Vector3(-1.5f, 0, 0));
        rock.AddComponent<CircleCollider2D>().radius = 0.4f;
        // The rock starts 1.5 units left of the wall and moves right at 20, so it hits within 0.1
        // s.
        rock.AddComponent<Rigidbody2D>().velocity = new Vector2(20, 0);
        Level.Play(0.1f);
        BreakableBlock[] blocks = Object.FindObjectsOfType<BreakableBlock>();
        // Every block is unparented and given a mass below 0.01 right after the hit.
        Assert.All(blocks, b => Assert.True(b.transform.parent == null && b.GetComponent<Rigidbody2D>().mass < 0.01f));
        Level.Play(1);
        Assert.Empty(Object.FindObjectsOfType<BreakableBlock>());
        // Three Sparks remain, one for each of the three blocks.
        Assert.Equal(3, Object.FindObjectsOfType<Sparks>().Length);
    }

    [Fact]
    public void FlagWinsMarksLevelOneDoneAndSaves()
    {
        GameObject player = LoadLevel();
        // The player is moved straight onto the level's Flag object instead of walking there.
        player.transform.position = GameObject.Find("Flag").transform.position;
        Level.Play(0.1f);
        Assert.NotNull(GameObject.FindGameObjectWithTag("WinUI"));
        Assert.False(player.GetComponent<PlayerControl>().enabled);
        Assert.True(GameManager.control.level[1]);
        Assert.Equal(1, GameManager.control.lastlevel);
        // The save is read back from playerInfo.dat in persistentDataPath and parsed with
        // JsonUtility. This shows the win was written to disk as well as kept in memory.
        PlayerData saved = JsonUtility.FromJson<PlayerData>(File.ReadAllText(Application.persistentDataPath + "/playerInfo.dat"));
        Assert.True(saved.level[1]);
        Assert.Equal(1, saved.lastlevel);
    }

    /// <summary>
    /// Plays one 0.04 s step, then checks that the pickup was destroyed and that the player's
    /// health AudioSource now holds this pickup's clip.
    /// </summary>
    static void Collect(MonoBehaviour pickup, AudioClip clip)
    {
        Level.Play(0.04f);
        Assert.True(pickup == null);
        Assert.Same(clip, Player.GetComponent<PlayerHealth>().audioSource.clip);
    }

    /// <summary>
    /// Presses Draw, drags, and presses Draw again. It returns the root of the first Dot-tagged
    /// object, so the caller must make sure only one drawn line exists.
    /// </summary>
    static GameObject Draw(Vector3 from, Vector3 to)
    {
        Level.Press("Draw");
        Level.Drag(from, to);
        Level.Press("Draw");
        return GameObject.FindGameObjectWithTag("Dot").transform.root.gameObject;
    }

    static void Erased(GameObject line)
    {
        // Steps at most 100 frames of 0.02 s, a two-second cap, and stops as soon as the line is
        // destroyed.
        for (int i = 0; i < 100 && line != null; i++)
        {
            Host.Frame(0.02f);
        }
        Assert.True(line == null);
        Assert.NotEmpty(Object.FindObjectsOfType<Sparks>());
        // Sparks are gone about 0.28 s after they appear, so this 0.3 s wait clears them before
        // the next Erased checks for new ones.
        Level.Play(0.3f);
    }

    /// <summary>
    /// Builds a moving enemy of type T with a 0.4 radius collider, a Rigidbody2D and an Animator. T
    /// is added last, so those components already exist when Unity runs T's Awake during
    /// AddComponent.
    /// </summary>
    static T Walker<T>() where T : MonoBehaviour
    {
        GameObject go = Spawn(typeof(T).Name, Vector3.zero, 0.5f);
        go.AddComponent<CircleCollider2D>().radius = 0.4f;
        go.AddComponent<Rigidbody2D>();
        go.AddComponent<Animator>();
        return go.AddComponent<T>();
    }

    /// <summary>
    /// Builds an effect of type T with an AudioSource. It returns the Animator so tests can read
    /// its Action flag.
    /// </summary>
    static Animator Effect<T>() where T : MonoBehaviour
    {
        GameObject go = Spawn(typeof(T).Name, Vector3.zero);
        go.AddComponent<AudioSource>();
        go.AddComponent<T>();
        return go.AddComponent<Animator>();
    }
}
