// The engine's part of the start: builds each scene of the game in code when SceneManager loads it,
// with the objects and inspector values that the scene would hold.
using Mirror;
using TMPro;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityStandardAssets.Characters.FirstPerson;

public static class Scenes
{
    /// <summary>
    /// These are the layer numbers for the Deplacements masks built below. 1 &lt;&lt; 8 is 256 for
    /// the ground and 1 &lt;&lt; 9 is 512 for the player, which is also put on PlayerLayer.
    /// </summary>
    public const int GroundLayer = 8, PlayerLayer = 9;

    /// <summary>
    /// Called through SceneManager.sceneLoaded on every load; a scene name not matched here builds
    /// nothing.
    /// </summary>
    public static void Build(Scene scene, LoadSceneMode mode)
    {
        if (scene.name == "SecondMenu") SecondMenu();
        else if (scene.name == "SampleScene") SampleScene();
        else if (scene.name == "End") new GameObject("Menu").AddComponent<MainMenu>();
    }

    static void SecondMenu()
    {
        var menu = new GameObject("Menu").AddComponent<SecondMenu>();
        // The settings window starts inactive, so the SettingsMenu added to it gets no Awake or
        // OnEnable until the window is shown.
        menu.settingsWindow = Child("Settings", menu.gameObject, false);
        var settings = menu.settingsWindow.AddComponent<SettingsMenu>();
        settings.resolutiondropdown = Child("Resolution", menu.settingsWindow).AddComponent<Dropdown>();
        settings.audiomixer = new AudioMixer();
    }

    static void SampleScene()
    {
        // The ground is a slab 1 unit thick centred at y = -0.5, so its top face is the plane y =
        // 0, and it measures 200 by 200.
        Box(new GameObject("Ground") { layer = GroundLayer }, new Vector3(0, -0.5f, 0), new Vector3(200, 1, 200));

        var menu = new GameObject("Canvas").AddComponent<PauseMenu>();
        menu.gameUI = Child("Game UI", menu.gameObject);
        menu.hungerSlider = Child("Hunger", menu.gameUI).AddComponent<Slider>();
        menu.healthSlider = Child("Health", menu.gameUI).AddComponent<Slider>();
        // The pause menu, death screen and end screen start hidden, while Game UI and the
        // inventory panel start shown.
        menu.menuUI = Child("Pause Menu", menu.gameObject, false);
        menu.inventory = Child("Inventory Panel", menu.gameObject);
        menu.InventorySlots = Child("Slots", menu.inventory).transform;
        menu.deathScreen = Child("Death Screen", menu.gameObject, false);
        menu.deathScreen.AddComponent<MainMenu>();
        menu.endScreen = Child("End Screen", menu.gameObject, false);
        menu.endScreen.AddComponent<MainMenu>();
        menu.endScreen.AddComponent<AudioSource>();

        var wood = Prefab("Wood", "Item");
        wood.AddComponent<ItemsVariable>().id = 0;
        Box(wood, Vector3.zero, new Vector3(0.5f, 0.5f, 0.5f));
        // Three trees stand at x = 0, 6 and -6 and z = 5. Each collider is 4 tall and centred at y
        // = 2, so it spans y 0 to 4 above the tree's position.
        foreach (var x in new[] { 0f, 6f, -6f })
        {
            var tree = new GameObject("Tree") { tag = "Tree" }.AddComponent<Tree>();
            tree.transform.position = new Vector3(x, 0, 5);
            Box(tree.gameObject, new Vector3(0, 2, 0), new Vector3(1, 4, 1));
            tree.hitDammage = 25;
            tree.wood = wood;
            tree.itemOffset = new Vector3(0, 1.5f, -1);
        }

        var chest = new GameObject("Chest") { tag = "Chest" }.AddComponent<Chest>();
        chest.id = 2;
        chest.transform.position = new Vector3(3, 0, 0);
        Box(chest.gameObject, new Vector3(0, 1, 0), new Vector3(1, 2, 1));

        var sun = new GameObject("Sun").AddComponent<NightDayCycle>();
        sun.nightStart = 0.5f;
        sun.nightEnd = 1;
        sun.mobCount = 2;

        // Every field the manager uses must be set before StartHost on the last line, because the
        // Mirror stub's StartHost starts the server and at once instantiates playerPrefab.
        var manager = new GameObject("Network Manager").AddComponent<CustomNetworkManager>();
        manager.newChallenger = manager.gameObject.AddComponent<AudioSource>();
        manager.capypyAmount = 3;
        manager.mobSpawnPoint = new GameObject("Mob Spawn Point").transform;
        // Mobs spawn 15 units along negative z and 1 unit up.
        manager.mobSpawnPoint.position = new Vector3(0, 1, -15);
        manager.capybara = Mob("Capybara", "Capybara");
        manager.capybara.AddComponent<CapybAI>();
        // The Phaco and the Boss are built alike and differ only in isBoss.
        manager.phaco = Phaco("Phaco", false);
        manager.boss = Phaco("Boss", true);
        manager.playerPrefab = Player();
        manager.StartHost();
    }

    static GameObject Phaco(string name, bool isBoss)
    {
        var phaco = Mob(name, "Phacco");
        var ai = phaco.AddComponent<Deplacements>();
        ai.whatIsGround = 1 << GroundLayer;
        ai.whatIsPlayer = 1 << PlayerLayer;
        ai.walkPointRange = 10;
        ai.sightRange = 10;
        ai.attackRange = 2;
        ai.attackSpeed = 1;
        ai.isBoss = isBoss;
        return phaco;
    }

    static GameObject Player()
    {
        // The player prefab is inactive, so none of the scripts added below wake until
        // Instantiate's copy is made active.
        var player = Prefab("Player", "Player");
        player.layer = PlayerLayer;
        player.transform.position = new Vector3(0, 1, 0);
        var move = player.AddComponent<Mouvements1>();
        move.controller = player.AddComponent<CharacterController>();
        player.AddComponent<Stats>().hungerSpeed = 0.5f;

        // The camera is a child half a unit above the player's origin and is tagged MainCamera.
        var cam = Child("Camera", player);
        cam.tag = "MainCamera";
        cam.transform.localPosition = new Vector3(0, 0.5f, 0);
        cam.AddComponent<Camera>();
        var look = cam.AddComponent<Souris1>();
        look.playerBody = player.transform;

        // This is the template for inventory entries, carrying the Image and ItemSlots that
        // ItemSlots.UpdateUI needs; FPCSupport is given its transform.
        var slot = Prefab("Slot", "Untagged");
        slot.AddComponent<Image>();
        slot.AddComponent<ItemSlots>();
        var support = player.AddComponent<FPCSupport>();
        support.interactButton = "Fire1";
        support.InventoryButton = "Inventory";
        support.animationDuration = 0.2f;
        support.slotscount = 6;
        support.itemPrefab = slot.transform;
        support.epeee = Child("Sword", cam);
        // The held sword starts hidden while the Sword child shows.
        support.chibreObj = Child("Sword In Hand", cam, false);
        support.cam = look;
        support.playerCam = cam;
        support.hitTree = new AudioClip { name = "Hit Tree" };

        var network = player.AddComponent<PlayerNetwork>();
        network.usernameTxt = Child("Username", player).AddComponent<TextMeshProUGUI>();
        player.AddComponent<AudioSource>();
        network.nonLocalBh = new Behaviour[] { move, support, player.AddComponent<FirstPersonController>() };
        network.nonLocalObj = new[] { cam };
        return player;
    }

    static GameObject Mob(string name, string tag)
    {
        var mob = Prefab(name, tag);
        mob.AddComponent<UnityEngine.AI.NavMeshAgent>();
        Box(mob, Vector3.zero, new Vector3(1, 2, 1));
        return mob;
    }

    // An inactive object stands for a prefab asset.
    static GameObject Prefab(string name, string tag)
    {
        var prefab = new GameObject(name) { tag = tag };
        // Being inactive keeps the object out of Engine.Live, so finds and the frame loop skip it
        // and its scripts never wake; only copies made by Instantiate become live.
        prefab.SetActive(false);
        return prefab;
    }

    static GameObject Child(string name, GameObject parent, bool active = true)
    {
        var child = new GameObject(name);
        // With worldPositionStays false, the new object keeps its default local position, rotation
        // and scale relative to the parent.
        child.transform.SetParent(parent.transform, false);
        // The active flag is set after parenting, so an active child of an inactive parent stays
        // inactive in the hierarchy.
        child.SetActive(active);
        return child;
    }

    static void Box(GameObject obj, Vector3 center, Vector3 size)
    {
        // The collider's centre and size are in the object's local space.
        var box = obj.AddComponent<BoxCollider>();
        box.center = center;
        box.size = size;
    }
}
