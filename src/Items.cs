/*
 * ScriptableObject asset holding an array of item definitions, each with text, a sprite, a type
 * and food hunger and health values.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "Items", menuName = "NTM TROOKIZ/items", order = 1)]
public class Items : ScriptableObject
{
    public Item[] items;
}
[System.Serializable]
public class Item
{
    public string name;
    public string description;
    public Sprite itemSprite;
    public ItemType type;
    public float foodHunger;
    public float foodHealth;
}
