using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class DrawingTests : GameTest
{
    [Fact]
    public void DrawButtonDragLaysDotsUnderOneLineAndSpendsInk()
    {
        GameObject player = LoadLevel();
        Level.Press("Draw");
        Assert.Equal(0, Time.timeScale);
        Assert.Null(GameObject.Find("Left"));
        Level.Drag(new Vector3(-2, 0, 0), new Vector3(1, 0, 0));
        GameObject[] dots = GameObject.FindGameObjectsWithTag("Dot");
        Assert.Equal(20, dots.Length);
        Assert.All(dots, d => Assert.Same(dots[0].transform.root, d.transform.root));
        Assert.Equal(100 - 20 * 0.035f, player.GetComponent<DrawingScript>().ink, 3);
        Level.Press("Draw");
        Assert.Equal(1, Time.timeScale);
        Assert.NotNull(GameObject.Find("Left"));
        Assert.Equal(player.GetComponent<DrawingScript>().ink / 100, GameObject.Find("Ink").GetComponent<Image>().fillAmount, 3);
    }
}
