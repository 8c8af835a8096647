/*
 * Exercises the game's menus and gameplay components inside a simulated engine provided by
 * GameTest. Each test either loads a named scene and drives the menu objects found there, or
 * builds objects in code and sets their fields through Attach before they wake. Time advances
 * through Engine.Step and Engine.Run, and each assertion is checked only after that advance. Scene
 * changes are read back through the Scene property.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityStandardAssets.SceneUtils;
using Xunit;

public class MenuAndComponentTests : GameTest
{
    /// <summary>
    /// Name of the active scene, which is read after a step so that a requested load has taken
    /// effect.
    /// </summary>
    static string Scene => SceneManager.GetActiveScene().name;

    // An object whose fields are set, as in the inspector, before it wakes.
    static T Attach<T>(string name, System.Action<T> set = null) where T : Component
    {
        // The object starts inactive, so AddComponent defers Awake and OnEnable until
        // SetActive(true), after the caller's setup has run.
        var obj = new GameObject(name);
        obj.SetActive(false);
        var component = obj.AddComponent<T>();
        set?.Invoke(component);
        obj.SetActive(true);
        return component;
    }

    [Fact]
    public void TitleMenuStartsTheGameAndOpensTheSettings()
    {
        Load("SecondMenu");
        var menu = Find<SecondMenu>();
        menu.SettingsButton();
        Assert.True(menu.settingsWindow.activeSelf);
        menu.CloseSettingsWindow();
        Assert.False(menu.settingsWindow.activeSelf);
        // Output captures what the call writes, so the website button is checked by its logged
        // OpenURL line.
        Assert.Equal("OpenURL https://game-site.example/ \n", Output(menu.Openwebsite));
        Assert.True(Quits(menu.QuitGame));
        menu.StartGame();
        // The scene name is asserted only after a step that follows StartGame.
        Engine.Step();
        Assert.Equal("SampleScene", Scene);
    }

    [Fact]
    public void SettingsListEachSizeOnceAndApplyChoices()
    {
        Load("SecondMenu");
        Find<SecondMenu>().SettingsButton();
        Engine.Step();
        var settings = Find<SettingsMenu>();
        // Exactly two distinct sizes are expected, so a resolution that appears twice must not be
        // listed twice.
        Assert.Equal(new[] { "1280x720", "1920x1080" }, settings.resolutiondropdown.options.Select(o => o.text));
        Assert.Equal(1, settings.resolutiondropdown.value);

        settings.SetVolume(-20);
        // The volume passes only if the mixer's exposed "Volume" parameter reads back exactly the
        // value that was set.
        Assert.True(settings.audiomixer.GetFloat("Volume", out float volume) && volume == -20);
        settings.SetFullScreen(false);
        settings.SetResolution(0);
        Assert.Equal((1280, 720, false), (Screen.width, Screen.height, Screen.fullScreen));
    }

    [Fact]
    public void EndMenuFreesTheCursorAndLoadsScenes()
    {
        Load("End");
        // The cursor is locked after the scene loads, so the step must be what frees it, not the
        // load alone.
        Cursor.lockState = CursorLockMode.Locked;
        Engine.Step();
        Assert.Equal(CursorLockMode.None, Cursor.lockState);
        Assert.True(Quits(Find<MainMenu>().QuitGame));
        Find<MainMenu>().Respawn();
        Engine.Step();
        Assert.Equal("SampleScene", Scene);
        // MainMenu also sits on the death screen that PauseMenu references in SampleScene, and
        // that copy returns to SecondMenu.
        Find<PauseMenu>().deathScreen.GetComponent<MainMenu>().MainMenuButton();
        Engine.Step();
        Assert.Equal("SecondMenu", Scene);
    }

    [Fact]
    public void BossPatrolsChasesStartsBothCountdownsOnceAndDiesIntoTheEnd()
    {
        // The player is placed on layer 9 at the origin, and 1 << 9 in whatIsPlayer makes the
        // boss's checks see only that layer.
        var player = new GameObject("Joueur") { layer = 9 };
        player.AddComponent<BoxCollider>();
        var enemy = new GameObject("Enemy") { tag = "Enemy" };
        enemy.SetActive(false);
        SpawnManager sp1 = null, sp2 = null;
        var anim = new GameObject("Model").AddComponent<Animator>();
        var boss = Attach<DeplacementBoss1>("Boss", b =>
        {
            b.gameObject.AddComponent<NavMeshAgent>();
            // Anim is a non-public instance field, so reflection sets it before the boss wakes.
            typeof(DeplacementBoss1).GetField("Anim", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(b, anim);
            (b.sightRange, b.attackRange, b.attackSpeed, b.walkPointRange, b.whatIsPlayer) = (10, 2, 1, 5, 1 << 9);
            // Both spawners share one inactive enemy template and a three-second countdown, and
            // refer back to the boss through Count.
            b.sp1 = sp1 = Attach<SpawnManager>("Spawn 1", s => (s.Enemyrb, s.Count, s.time) = (enemy, b, 3));
            b.sp2 = sp2 = Attach<SpawnManager>("Spawn 2", s => (s.Enemyrb, s.Count, s.time) = (enemy, b, 3));
        });
        boss.transform.position = new Vector3(30, 0, 0);
        Engine.Step();
        // At x = 30 the player is farther than sightRange 10, so only the patrol flag is expected.
        Assert.True(anim.GetBool("patrol") && !anim.GetBool("Run"));

        // At x = 8 the player is within sightRange 10 but beyond attackRange 2, so the boss should
        // run and start the countdowns.
        boss.transform.position = new Vector3(8, 0, 0);
        Engine.Run(0.5f);
        Assert.True(anim.GetBool("Run") && boss.CountDownOn);
        Engine.Run(2);
        // The two timers are expected to sum to 2 after this run.
        Assert.Equal(2, sp1.time + sp2.time);
        Engine.Run(1);
        Assert.Equal(2, GameObject.FindGameObjectsWithTag("Enemy").Length);
        // After the next second, each spawner has produced one enemy and both timers read 5.
        Assert.Equal((5f, 5f), (sp1.time, sp2.time));

        boss.takeDamage(50);
        boss.Die();
        Engine.Step();
        // Dying is expected to clear every spawned enemy.
        Assert.Empty(GameObject.FindGameObjectsWithTag("Enemy"));
        Assert.Null(Scene);
        boss.takeDamage(50);
        Engine.Step();
        Assert.Equal("End", Scene);
    }

    [Fact]
    public void ArbreLosesALifeEachAimedClickAndDropsALog()
    {
        var cam = new GameObject("Camera") { tag = "Cam" };
        cam.AddComponent<Camera>();
        var log = new GameObject("Log");
        log.SetActive(false);
        var arbre = Attach<Arbre>("Arbre", a => (a.arbre, a.boisPrefab) = (a.gameObject, log));
        arbre.tag = "Arbre";
        arbre.transform.position = new Vector3(0, 0, 2);
        arbre.gameObject.AddComponent<BoxCollider>();
        var other = Attach<Arbre>("Other", a => (a.arbre, a.boisPrefab) = (a.gameObject, log));
        other.tag = "Arbre";
        other.transform.position = new Vector3(5, 0, 2);
        // Only the first tree sits on the camera's forward axis and has a collider, so four clicks
        // take it from 5 lives to 1 and leave the other at 5.
        for (int i = 0; i < 4; i++) Press("Fire1");
        Assert.Equal((1, 5), (arbre.vieArbre, other.vieArbre));
        Press("Fire1");
        Engine.Step();
        Assert.True(arbre == null && other != null);
        var copy = GameObject.Find("Log(Clone)");
        // The dropped log copy is expected at the tree's x and z, at height 4.3, scaled to 4.
        Assert.Equal(new Vector3(0, 4.3f, 2), copy.transform.position);
        Assert.Equal(new Vector3(4, 4, 4), copy.transform.localScale);
    }

    [Fact]
    public void ConsumerShowsOnePortionAfterAnotherThenNoneThenAgain()
    {
        var plate = new GameObject("Plate");
        var portions = Enumerable.Range(0, 3).Select(i => new GameObject("Portion " + i)).ToArray();
        // Only the first portion starts visible.
        foreach (var p in portions) { p.transform.SetParent(plate.transform); p.SetActive(p == portions[0]); }
        plate.AddComponent<Consumer>();
        string Shown() => string.Concat(portions.Select(p => p.activeSelf ? "1" : "0"));
        Assert.Equal("100", Shown());
        // Each 1.02-second run should move to the next stage, from portion 0 through portion 2,
        // then to none, then back to portion 0.
        var seen = Enumerable.Range(0, 4).Select(_ => { Engine.Run(1.02f); return Shown(); }).ToArray();
        Assert.Equal(new[] { "010", "001", "000", "100" }, seen);
    }

    [Fact]
    public void RotatorSpinsEachChild()
    {
        var child = new GameObject("Weapon");
        child.transform.SetParent(new GameObject("Rack").AddComponent<Rotator>().transform);
        Engine.Run(0.9f);
        // After 0.9 seconds the child should face +x to three decimals, which is a quarter turn
        // about the vertical axis.
        Assert.Equal(1, child.transform.forward.x, 3);
    }

    [Fact]
    public void WeaponAttacksOncePerCooldown()
    {
        var weapon = new GameObject("Player").AddComponent<WeaponController>();
        Press("Mouse0");
        // One press makes the weapon unable to attack, and it stays so until between 0.9 and 1.05
        // seconds have passed.
        Assert.False(weapon.canAttack);
        Engine.Run(0.9f);
        Assert.False(weapon.canAttack);
        Engine.Run(0.15f);
        Assert.True(weapon.canAttack);
    }

    [Fact]
    public void LoadersLoadScenesAndUrls()
    {
        var loader = new GameObject("Loader").AddComponent<SceneAndURLLoader>();
        Assert.Equal("OpenURL https://example.org\n", Output(() => loader.LoadURL("https://example.org")));
        loader.SceneLoad("End");
        Engine.Step();
        Assert.Equal("End", Scene);
    }

    [Fact]
    public void LevelResetReloadsTheFirstScene()
    {
        Load("End");
        var reset = new GameObject("Reset").AddComponent<LevelReset>();
        reset.OnPointerClick(new PointerEventData(null));
        Engine.Step();
        // Clicking the reset is expected to destroy the object made in code and leave "End" as the
        // active scene.
        Assert.True(reset == null);
        Assert.Equal("End", Scene);
    }

    [Fact]
    public void MenuSceneLoaderMakesItsMenuOnce()
    {
        var menu = new GameObject("Menu UI");
        menu.SetActive(false);
        var loader = Attach<MenuSceneLoader>("Loader", l => l.menuUI = menu);
        // Disabling and re-enabling the loader must not add a second menu copy, so the menu is
        // made only once.
        loader.gameObject.SetActive(false);
        loader.gameObject.SetActive(true);
        Assert.Single(Object.FindObjectsOfType<GameObject>(), g => g.name == "Menu UI(Clone)");
    }

    [Fact]
    public void CameraSwitchShowsAndCyclesTheObjects()
    {
        var cameras = Enumerable.Range(0, 3).Select(i => new GameObject("Camera " + i)).ToArray();
        var text = new GameObject("Label").AddComponent<Text>();
        var cameraSwitch = Attach<CameraSwitch>("Switch", c => (c.objects, c.text) = (cameras, text));
        // The label shows the name of the active object, and three NextCamera calls wrap back to
        // the first.
        Assert.Equal("Camera 0", text.text);
        cameraSwitch.NextCamera();
        Assert.Equal(new[] { false, true, false }, cameras.Select(c => c.activeSelf));
        cameraSwitch.NextCamera();
        cameraSwitch.NextCamera();
        Assert.Equal(new[] { true, false, false }, cameras.Select(c => c.activeSelf));
        Assert.Equal("Camera 0", text.text);
    }

    class Receiver : MonoBehaviour
    {
        public Transform target;
        /// <summary>
        /// SetTarget is private, so only a by-name call can reach it.
        /// </summary>
        void SetTarget(Transform t) => target = t;
    }

    [Fact]
    public void ClickingASurfacePlacesTheTarget()
    {
        var cam = new GameObject("Camera") { tag = "MainCamera" };
        cam.AddComponent<Camera>();
        cam.transform.position = new Vector3(0, 10, 0);
        // The camera looks straight down from a height of 10 at a 20 by 20 ground box, so a click
        // at this mouse position is expected to hit the ground.
        cam.transform.rotation = Quaternion.Euler(90, 0, 0);
        new GameObject("Ground").AddComponent<BoxCollider>().size = new Vector3(20, 1, 20);
        var receiver = new GameObject("Receiver").AddComponent<Receiver>();
        var target = Attach<PlaceTargetWithMouse>("Target", t => t.setTargetOn = receiver.gameObject);
        Input.mousePosition = new Vector3(960, 540, 0);
        Press("Mouse0");
        Assert.Equal(new Vector3(0, 2, 0), target.transform.position);
        // The click should move the target to (0, 2, 0) and hand its transform to the receiver
        // through SetTarget.
        Assert.Equal(target.transform, receiver.target);
    }
}
