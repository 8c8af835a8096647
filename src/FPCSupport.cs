/*
 * Handles a networked player's local interactions. Update polls the inventory and interact
 * buttons, and on the server it watches the kill count so it can spawn a boss once. An interaction
 * raycasts from the screen centre and acts on the tag of the object it hits. Pickups, chests and
 * capybara kills all go through AddItemById, which builds a UI slot and records it in slots.
 * CraftSword reads that same list to trade three id-0 items for id 1. Start must run first,
 * because it finds the manager, the PauseMenu canvas and the movement components the other methods
 * use.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.Characters.FirstPerson;
using Mirror;
using System.Collections;
using System.Collections.Generic;
public class FPCSupport : NetworkBehaviour {
    [Header("Tags List")]
    public string Itemtag = "Item";
    /// <summary>
    /// Maximum raycast distance for interaction, in world units.
    /// </summary>
    public float pickRange = 3;
    public GameObject epeee;
    public Sprite sorwSprite;
    [Header("Buttons List")]
    public string interactButton, InventoryButton;


    // Cam Things
    public GameObject playerCam;
    private FirstPersonController fpscomp;
    public Souris1 cam;
    private Mouvements1 move;
    [Header("Inventory Datas")]
    // Inventory
    public bool InventoryOn;
    public Transform itemPrefab;
    /// <summary>
    /// Capacity that the slot container's child count is compared against before an Item-tagged
    /// pickup.
    /// </summary>
    public int slotscount = 16;
    private GameObject objectInteract;
    public GameObject chibreObj;
    /// <summary>
    /// Minimum seconds between interactions. For example, 0.5 with lastShot at 10 allows the next
    /// interaction only after 10.5.
    /// </summary>
    public float animationDuration;
    private bool hasSword;
    public AudioClip hitTree;
    float lastShot;
    PauseMenu menu;
    GameObject InventoryCanvas;
    Transform InventorySlots;
    /// <summary>
    /// Slot components in the order items were added; CraftSword scans this list from the front.
    /// </summary>
    public List<ItemSlots> slots;

    CustomNetworkManager manager;
    // Start is called before the first frame update
    void Start()
    {
        manager = FindObjectOfType<CustomNetworkManager>();    
        menu = FindObjectOfType<PauseMenu>();
        // The canvas and slot container are taken from the scene's PauseMenu, not from the player
        // prefab.
        InventoryCanvas = menu.inventory;
        InventorySlots = menu.InventorySlots;
        move = GetComponent<Mouvements1>();
        epeee.SetActive(false);
        if (playerCam == null)
        {
            playerCam = GameObject.FindWithTag("MainCamera");
        }

        fpscomp = GetComponent<FirstPersonController>();

        // Looks the canvas up by object name if PauseMenu left it unset.
        if (InventoryCanvas == null)
        {
            InventoryCanvas = GameObject.Find("Inventory Panel");
        }

        playerCam.SetActive(true);

        
        // The inventory starts closed, which matches InventoryOn's default of false, so the first
        // toggle opens it.
        InventoryCanvas.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetButtonDown(InventoryButton))
        {
            ShowHideInventory();
        }

        // Fires when the button is released, and only after the cooldown since lastShot has
        // passed.
        if (Input.GetButtonUp(interactButton) && lastShot + animationDuration < Time.time)
        {
            lastShot = Time.time;
            TryToInteract();
        }

        // Boss trigger that runs only on the server. bossSpawn is set before the coroutine starts
        // so later frames don't start a second one during the 15-second wait.
        if (isServer && !manager.bossSpawn && manager.killed >= 15)
        {
            manager.bossSpawn = true;
            StartCoroutine(SpawnBoss());
        }
    }

    void TryToInteract()
    {
        // The ray starts at the centre of the viewport, where the crosshair is.
        Ray ray = playerCam.GetComponent<Camera>().ViewportPointToRay(new Vector3(0.5f, 0.5f, 0));
        RaycastHit hit;
        if (Physics.Raycast(ray, out hit, pickRange))
        {
            objectInteract = hit.collider.gameObject;
            
            if (objectInteract.tag == Itemtag)
            {
                // Capacity is checked only for Item-tagged objects; chests and kills add a slot
                // without this check.
                if (InventorySlots.childCount >= slotscount)
                {
                    Debug.Log("Inventory is full");
                }
                else
                {
                    // Destroy takes effect at the end of the frame, so the component read on the
                    // next line is still there.
                    Destroy(objectInteract.gameObject);
                    AddItemById(objectInteract.GetComponent<ItemsVariable>().id);
                }
            }
            else
            {
                if (hit.transform.tag == "Tree")
                {
                    GetComponent<AudioSource>().PlayOneShot(hitTree);
                    hit.transform.GetComponent<Tree>().hit();
                }

                else if (hit.transform.tag == "Chest")
                {
                    AddItemById(hit.transform.GetComponent<Chest>().id);
                    Destroy(hit.transform.gameObject);
                }

                else if (hit.transform.tag == "Capybara")
                {
                    hit.transform.GetComponent<CapybAI>().Kill();
                    // Killing a capybara always adds item id 3.
                    AddItemById(3);
                }
                else if(hit.transform.tag == "Phacco")
                {
                    hit.transform.GetComponent<Deplacements>().Kill();
                }
            }
        }
    }

    public void ShowHideInventory()
    {
        // Opening frees the cursor and stops looking and moving; closing restores both and locks
        // the cursor again.
        InventoryOn = !InventoryOn;
        if (InventoryOn == true)
        {
            Cursor.visible = true;
            cam.canRotate = false;
            move.canMove = false;
            Cursor.lockState = CursorLockMode.None;
        }
        else
        {
            Cursor.visible = false;
            cam.canRotate = true;
            move.canMove = true;
            Cursor.lockState = CursorLockMode.Locked;
        }

        InventoryCanvas.SetActive(InventoryOn);
    }

    /// <summary>
    /// Id 1 also turns on the sword objects. The id indexes GameManager.items, so it must be within
    /// that array.
    /// </summary>
    void AddItemById(int id)
    {
        if (id == 1)
        {
            hasSword = true;
            epeee.SetActive(true);
            chibreObj.SetActive(true);
        }
        Transform slot = Instantiate(itemPrefab, Vector3.zero, Quaternion.identity);
        // worldPositionStays false keeps the prefab's local layout values under the UI parent.
        slot.SetParent(InventorySlots, false);
        ItemSlots itemSlot = slot.GetComponent<ItemSlots>();
        itemSlot.item = GameManager.items[id];
        itemSlot.id = id;
        itemSlot.UpdateUI();
        slots.Add(itemSlot);
    }

    public void CraftSword()
    {
        // Crafting needs the id-1 flag to be unset, and AddItemById(1) sets that flag, so later
        // calls do nothing.
        if(hasSword == false)
        {
            // Counts slots with id 0. For example, ids [0,2,0,0,0] give a count of 4, and the loop
            // then consumes indices 0, 2 and 3 and stops.
            int countStick = 0;
            for(int i = 0; i < slots.Count; i++)
            {
                if(slots[i].id == 0)
                {
                    countStick ++;
                }
            }
            
            if (countStick>=3)
            {
                int toConsume = 3;
                int j = 0;
                while(toConsume > 0)
                {
                    if(slots[j].id == 0)
                    {
                        slots[j].ConsumeElement();
                        toConsume--;
                    }
                    j++;
                }
                AddItemById(1);
                epeee.SetActive(true);
                chibreObj.SetActive(true);
            }
        }
    }

    IEnumerator SpawnBoss()
    {
        // The boss appears at the mob spawn point 15 seconds after the flag is set.
        yield return new WaitForSeconds(15);
        NetworkServer.Spawn(Instantiate(manager.boss, manager.mobSpawnPoint.position, Quaternion.identity));
    }

}
