/*
 * One inventory slot. UpdateUI shows the item's sprite in the slot's Image; ConsumeElement uses the
 * item up, giving its food to the player's Stats, and destroys the slot's object. The slot stays in
 * FPCSupport.slots, which CraftSword indexes while it consumes.
 */
using UnityEngine;
using UnityEngine.UI;

public class ItemSlots : MonoBehaviour
{
    public Item item;
    public int id;

    public void UpdateUI()
    {
        GetComponent<Image>().sprite = item.itemSprite;
    }

    public void ConsumeElement()
    {
        Stats stats = FindObjectOfType<Stats>();
        stats.hunger += item.foodHunger;
        stats.health += item.foodHealth;
        Destroy(gameObject);
    }
}
