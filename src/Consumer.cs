/*
 * Treats the child objects as portions and advances one step per second. Each step hides the
 * current portion and shows the next one. After the last portion comes one step with nothing
 * shown, and then it wraps back to the first.
 */
using UnityEngine;

public class Consumer : MonoBehaviour
{
    float interval = 1f;
    
    GameObject[] portions;

    int currentIndex = 0;

    private float lastChange;

    void Start()
    {
        // When there are more than 4 children, the first child is left out and the portions start
        // at child 1.
        bool addOne = transform.childCount > 4;
        portions = new GameObject[addOne ? transform.childCount - 1 : transform.childCount];
        for (int i = 0; i < portions.Length; i++)
        {
            portions[i] = transform.GetChild(addOne ? i + 1 : i).gameObject;
            // The last child that is already active becomes the starting index.
            if (portions[i].activeInHierarchy)
                currentIndex = i;
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (Time.time - lastChange > interval)
        {
            Consume();
            lastChange = Time.time;
        }
    }

    void Consume()
    {
        // Trace with 3 portions: at index 2, portion 2 is hidden and the index becomes 3, which
        // equals Length, so the method returns with nothing shown. On the next step the index
        // becomes 4, which is greater than 3, so it resets to 0 and portion 0 is shown.
        if (currentIndex != portions.Length)
            portions[currentIndex].SetActive(false);
        currentIndex++;
        if (currentIndex > portions.Length)
            currentIndex = 0;
        else if (currentIndex == portions.Length)
            return;
        portions[currentIndex].SetActive(true);
    }
}
