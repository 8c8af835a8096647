/*
 * Shows exactly one object of the array at a time and cycles to the next one on each NextCamera
 * call, writing the active object's name into the UI text.
 */
using UnityEngine;
using UnityEngine.UI;

public class CameraSwitch : MonoBehaviour
{
    public GameObject[] objects;
    public Text          text;

    int m_CurrentActiveObject;

    void OnEnable()
    {
        text.text = objects[m_CurrentActiveObject].name;
    }

    public void NextCamera()
    {
        // The index wraps around, so with 3 objects it goes 0→1→2→0.
        var newActiveObject = m_CurrentActiveObject + 1 >= objects.Length ? 0 : m_CurrentActiveObject + 1;

        for (int i = 0; i < objects.Length; i++)
        {
            // Each object is enabled only when it is the new index, and every other object is
            // disabled.
            objects[i].SetActive(i == newActiveObject);
        }

        m_CurrentActiveObject = newActiveObject;
        text.text             = objects[m_CurrentActiveObject].name;
    }
}
