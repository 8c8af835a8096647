/*
 * Player survival stats. Hunger drains at hungerSpeed per second, and while it stays positive,
 * hunger and health are capped at 100 and shown on the pause menu sliders. When hunger reaches
 * zero, Die runs once, guarded by ded. TakeDamage lowers health and calls Die at zero or below.
 * Die disables movement and FPCSupport and shows the death screen.
 */
using UnityEngine;

public class Stats : MonoBehaviour
{
    public float hungerSpeed;

    [HideInInspector]
    public float hunger = 100;
    public float health = 100;

    public bool ded;

    private PauseMenu menu;
    
    void Start()
    {
        menu = FindObjectOfType<PauseMenu>();
    }
    
    // Update is called once per frame
    void Update()
    {
        if (hunger > 0f)
        {
            hunger -= hungerSpeed * Time.deltaTime;
            if (hunger > 100)
                hunger = 100;
            if (health > 100)
                health = 100;
            // The hunger slider receives a whole number, so a hunger of 57.8 is shown as 57.
            menu.hungerSlider.value = (int)hunger;
            menu.healthSlider.value = health;
        }
        else
        {
            // ded makes the starvation death run only on the first frame that hunger is zero or
            // below.
            if (!ded)
                Die();
        }
        
    }

    public void TakeDamage(int amount)
    {
        health -= amount;
        if (health <= 0)
            Die();
    }

    private void Die()
    {
        ded = true;
        GetComponent<Mouvements1>().enabled = false;
        GetComponent<FPCSupport>().enabled = false;
        menu.deathScreen.SetActive(true);
    }
}
