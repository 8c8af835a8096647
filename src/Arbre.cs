/*
 * A tree that can be chopped: a left click casts a ray from the centre of the tagged camera, and a
 * hit on this object within pickRange takes one point from vieArbre. When vieArbre reaches zero in
 * Update, Couper spawns one wood piece 4.3 units above the tree and destroys the tree. Every tree
 * in the scene casts its own ray on each click, but only the tree whose collider is hit loses a
 * point.
 */
using UnityEngine;

public class Arbre : MonoBehaviour
{
    public GameObject arbre;   
    public GameObject boisPrefab;
    public float pickRange = 3f;
    public GameObject playerCam;
    public int vieArbre = 5;
    
    private bool trackWoodSpawn = true;
    private bool buche = true;

    private Vector3 apparitionDuBois;
    
    public GameObject recupcam()
    {
        // The camera is found by the "Cam" tag, and Start caches it for later raycasts.
        return GameObject.FindGameObjectWithTag("Cam");
    }

    // Start is called before the first frame update
    void Start()
    {
        playerCam = recupcam();
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetButtonDown("Fire1"))
        {
            tryto();
        }

        // This is checked every frame, so with the starting value of 5 the fifth hit leads to
        // Couper on the next frame.
        if (vieArbre == 0)
        {
            vieArbre = 5;
            Couper();
        }

        if (trackWoodSpawn)
        {
            apparitionDuBois = new Vector3(
                arbre.gameObject.transform.position.x,
                arbre.gameObject.transform.position.y + 4.3f,
                arbre.gameObject.transform.position.z
            );
        }
    }

    public void tryto()
    {
        RaycastHit hit;
        // The viewport point (0.5, 0.5) is the centre of the screen, and a hit farther than
        // pickRange counts as a miss.
        if (Physics.Raycast(playerCam.GetComponent<Camera>().ViewportPointToRay(new Vector3(0.5f, 0.5f, 0f)),
            out hit, pickRange) && hit.collider.gameObject == gameObject)
        {
            // The condition above makes the hit object this tree, so arbre now refers to this
            // object.
            arbre = hit.collider.gameObject;
            
            if (arbre.tag == "Arbre")
            {
                Debug.Log("-1 vie");
                vieArbre -= 1;
                buche = true;
            }
        }
    }

    public void Couper()
    {
        apparitionDuBois = new Vector3(
            arbre.gameObject.transform.position.x,
            arbre.gameObject.transform.position.y + 4.3f,
            arbre.gameObject.transform.position.z
        );
        // The scale is set on the prefab reference before it is instantiated, so the spawned copy
        // comes out at 4×4×4.
        boisPrefab.transform.localScale = new Vector3(4f, 4f, 4f);
        // buche lets Couper spawn at most one wood piece unless another hit has set it again.
        if (buche)
        {
            Instantiate(boisPrefab, apparitionDuBois, Quaternion.identity);
            buche = false;
        }
        Destroy(gameObject);
        
    }
}
