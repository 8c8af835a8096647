/*
 * Menu button handlers. Start frees the cursor that play locks, Respawn reloads SampleScene,
 * MainMenuButton loads SecondMenu and QuitGame exits the application.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MainMenu : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        Cursor.visible = true;
        Cursor.lockState = CursorLockMode.None;
    }

    public void Respawn()
    {
        SceneManager.LoadScene("SampleScene");
    }

    public void MainMenuButton()
    {
        SceneManager.LoadScene("SecondMenu");
    }

    public void QuitGame()
    {
        Application.Quit();
    }
}
