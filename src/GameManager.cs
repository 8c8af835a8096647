/*
 * Holds the item definitions that PauseMenu loads from the Items resource; an item id indexes them.
 */
using UnityEngine;

public class GameManager : MonoBehaviour
{
    public static Item[] items;
}
