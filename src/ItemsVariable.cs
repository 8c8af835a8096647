/*
 * Marks a world object with the item id that is read when the object is picked up.
 */
using UnityEngine;

public class ItemsVariable : MonoBehaviour
{
    public int id;
}
