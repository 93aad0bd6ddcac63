using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The engine stand-in is static: every test is in this one class, so none run in parallel.
public class GameTests {
    static SceneManagement Scene => SceneManagement.Instance;

    // Loads the menu as the example does and clicks Play.
    static GameObject Play() {
        Scenes.Register();
        SceneManager.LoadScene("Menu");
        Object.FindObjectOfType<MenuButtons>().PlayButton();
        Program.Frames(0);
        return GameObject.Find("Duck");
    }

    [Fact]
    public void PlayFromTheMenuStartsTheGame() {
        Play();
        Assert.Equal("0", Scene.CurrentScore.text);
        Assert.Equal("10", Scene.TotalScore.text);
        Assert.Equal(5, Scene.Hearts.Count(h => !h.destroyed));
        Assert.Equal(1, Time.timeScale);
    }
}
