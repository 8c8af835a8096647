/*
 * Title menu handlers. StartGame loads SampleScene, the settings buttons show and hide
 * settingsWindow, QuitGame exits, and Openwebsite opens an external page.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SecondMenu : MonoBehaviour
{
    public GameObject settingsWindow;
    // Start is called before the first frame update
    public void Start()
    {
        
    }

    public void StartGame()
    {
        SceneManager.LoadScene("SampleScene");
    }
    public void SettingsButton()
    {
        settingsWindow.SetActive(true);
    }
    public void CloseSettingsWindow()
    {
        settingsWindow.SetActive(false);
    }
   public void QuitGame()
    {
        Application.Quit();
    }
    public void Openwebsite()
    {
        Application.OpenURL("https://game-site.example/ ");
    }
}
