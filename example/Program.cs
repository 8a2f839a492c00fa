// The start: plays level 1 as a player would, through the host's input and the buttons' handlers, and prints
// what came of it.
using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Program
{
    public static void Main()
    {
        Level.Register();
        SceneManager.LoadScene("1");
        Level.Play(0.5f);
        GameObject player = GameObject.FindGameObjectWithTag("Player");
        DrawingScript drawing = player.GetComponent<DrawingScript>();
        Console.WriteLine("Level 1 loaded; the player stands at " + player.transform.position + ", before a gap from x = -1 to 1.");

        Level.Press("Draw");
        Level.Drag(new Vector3(-1.5f, Level.GroundTop - 0.1f, 0), new Vector3(1.5f, Level.GroundTop - 0.1f, 0));
        Level.Press("Draw");
        Console.WriteLine("Drew a line of " + GameObject.FindGameObjectsWithTag("Dot").Length + " dots across the gap; ink left: " + drawing.ink.ToString("F3"));

        GameUIButton right = GameObject.Find("Right").GetComponent<GameUIButton>();
        right.OnPointerDown(null);
        float lowest = player.transform.position.y;
        for (int frame = 0; frame < 500 && GameObject.FindGameObjectWithTag("WinUI") == null; frame++)
        {
            Host.Frame(0.02f);
            lowest = Mathf.Min(lowest, player.transform.position.y);
        }
        right.OnPointerUp(null);

        string save = Path.Combine(Application.persistentDataPath, "playerInfo.dat");
        Console.WriteLine("Holding Right, the player reached the flag at " + player.transform.position + " (lowest y " + lowest.ToString("F2") + (lowest > Level.GroundTop ? ": it crossed the gap on the line)." : ": it fell into the gap)."));
        Console.WriteLine("Picked up the ink drop: " + (GameObject.Find("InkDrop") == null) + "; ink now " + drawing.ink.ToString("F3"));
        Console.WriteLine("Level 1 done: " + GameManager.control.level[1] + "; win screen shown: " + (GameObject.FindGameObjectWithTag("WinUI") != null));
        Console.WriteLine("Progress saved in " + save + ": " + File.ReadAllText(save).Substring(0, 40) + "...");
    }
}
