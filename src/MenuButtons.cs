using UnityEngine;

/// <summary>
/// Takes care of the play and quit buttons of the Main Menu.
/// </summary>
public class MenuButtons : MonoBehaviour {
    
    public void QuitButton() {
        Application.Quit();
    }

    public void PlayButton() {
        // The scene name "Game" must match a scene that is in the build settings.
        UnityEngine.SceneManagement.SceneManager.LoadScene("Game");
    }

}
