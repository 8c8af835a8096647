/*
 * What an item is: a material to craft with, a weapon, or food.
 */
public enum ItemType
{
    Material,
    Weapon,
    Food
}
