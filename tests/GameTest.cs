using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from a reset engine; level 1 and its prefabs come from the example's scene code.
/// </summary>
public abstract class GameTest : IDisposable
{
    protected GameTest()
    {
        Host.Reset();
    }

    public void Dispose()
    {
        Host.Reset();
    }

    protected static GameObject Player
    {
        get { return GameObject.FindGameObjectWithTag("Player"); }
    }

    /// <summary>
    /// Level 1 loaded and started, the player standing on the ground.
    /// </summary>
    protected static GameObject LoadLevel()
    {
        Level.Register();
        SceneManager.LoadScene("1");
        Level.Play(0.1f);
        return Player;
    }

    /// <summary>
    /// A scene object at a place, with a trigger or solid collider when a size is given.
    /// </summary>
    protected static GameObject Spawn(string name, Vector3 position, float triggerRadius = 0)
    {
        GameObject go = Level.Make(name, null);
        go.transform.position = position;
        if (triggerRadius > 0)
        {
            CircleCollider2D area = go.AddComponent<CircleCollider2D>();
            area.radius = triggerRadius;
            area.isTrigger = true;
        }
        return go;
    }
}
