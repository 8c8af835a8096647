/*
 * Marks a chest with the id of the item that it gives when it is opened.
 */
using UnityEngine;

public class Chest : MonoBehaviour
{
    public int id;
}
