/*
 * Tree that Start sets to 100 health. Each hit removes hitDammage; for example, 25 drops wood at
 * the tree's position plus itemOffset on the fourth hit and then destroys the tree.
 */
using UnityEngine;
using Mirror;
public class Tree : MonoBehaviour
{
    public GameObject wood;
    public Vector3 itemOffset;
    public int hitDammage;
    public int health;

    // Start is called before the first frame update
    void Start()
    {
        health = 100;
    }

    public void hit()
    {
        health -= hitDammage;
        if (health <=0)
        {
            Instantiate(wood, transform.position+itemOffset, Quaternion.identity);
            Destroy(gameObject);
        }
    }

  
}
