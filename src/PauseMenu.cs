/*
 * Handles the game UI around the local player. Awake loads the item list from Resources into
 * GameManager.items. Update waits until a Souris1 exists and then lets Escape toggle the pause
 * menu while hunger is positive, forcing the menu closed once hunger is negative. SetMenu swaps
 * the game UI and the menu, turns movement and mouse look off or on, and unlocks the cursor while
 * open. End disables the player's stats, movement and FPCSupport and shows the end screen with its
 * sound.
 */
using Mirror;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class PauseMenu : MonoBehaviour
{
    public GameObject gameUI;
    public GameObject menuUI;
    public Slider hungerSlider;
    public Slider healthSlider;
    public GameObject deathScreen;
    public GameObject inventory;

    public GameObject endScreen;
    public Transform InventorySlots;

    private bool open;
    private bool initialized;

    private void Awake()
    {
        GameManager.items = Resources.Load<Items>("Items").items;
    }

    private void Update()
    {
        // initialized latches to true once a Souris1 appears, and it is never cleared afterwards.
        if (!initialized && FindObjectOfType<Souris1>() != null)
            initialized = true;
        if (initialized)
        {
            if (Input.GetKeyDown(KeyCode.Escape) && FindObjectOfType<Stats>().hunger > 0)
                SetMenu(!open);
            // While hunger is negative, the menu is forced closed every frame.
            if (FindObjectOfType<Stats>().hunger < 0)
                SetMenu(false);
        }
    }

    public void SetMenu(bool state)
    {
        open = state;
        gameUI.SetActive(!open);
        menuUI.SetActive(open);
        // Setting canMove to false stops walking, while Mouvements1 keeps running so gravity still
        // applies.
        FindObjectOfType<Mouvements1>().canMove = !open;
        FindObjectOfType<Souris1>().enabled = !open;
        Cursor.visible = open;
        if (open)
            Cursor.lockState = CursorLockMode.None;
        else
            Cursor.lockState = CursorLockMode.Locked;
    }

    public void Craft()
    {
        // Crafting is handed to FPCSupport.CraftSword.
        FindObjectOfType<FPCSupport>().CraftSword();
    }

    public void End()
    {
        FindObjectOfType<Stats>().enabled = false;
        FindObjectOfType<Mouvements1>().enabled = false;
        FindObjectOfType<FPCSupport>().enabled = false;
        
        
        endScreen.SetActive(true);
        endScreen.GetComponent<AudioSource>().Play();
    }

    public void QuitGame()
    {
        Application.Quit();
    }

    public void LoadMenu()
    {
        endScreen.SetActive(true);
        SceneManager.LoadScene("SecondMenu");
    }
}
