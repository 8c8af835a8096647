/*
 * Spins each child of this object around its local up axis at 100 degrees per second. The children
 * are listed once in Start, so children added later do not spin.
 */
using UnityEngine;

public class Rotator : MonoBehaviour
{
    float rotateSpeed = 100f;

    Transform[] weapons;

    void Start()
    {
        weapons = new Transform[transform.childCount];
        for (int i = 0; i < weapons.Length; i++)
        {
            weapons[i] = transform.GetChild(i);
        }
    }

    // Update is called once per frame
    void Update()
    {
        for (int i = 0; i < weapons.Length; i++)
        {
            weapons[i].Rotate(Vector3.up * Time.deltaTime * rotateSpeed);
        }
    }
}
