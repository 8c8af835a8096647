using System;
using System.Linq;
using Mirror;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class GameSceneTests : GameTest
{
    public GameSceneTests()
    {
        Load("SampleScene");
        // This is the same 0.25 s that Interact waits for the interaction cooldown, so a test's
        // first interaction is not blocked by the start.
        Engine.Run(0.25f);
    }

    CustomNetworkManager Manager => Find<CustomNetworkManager>();
    PauseMenu Menu => Find<PauseMenu>();
    Stats Stats => Find<Stats>();

    [Fact]
    public void HostStartSpawnsCapybarasRegistersPrefabsAndTheLocalPlayer()
    {
        // Resets and loads again without running, so the asserts see the scene right after the
        // load's single step, before any capybara has left the spawn point.
        Engine.Reset();
        Load("SampleScene");
        var capybaras = GameObject.FindGameObjectsWithTag("Capybara");
        Assert.Equal(Manager.capypyAmount, capybaras.Length);
        Assert.All(capybaras, c => Assert.Equal(Manager.mobSpawnPoint.position, c.transform.position));
        Assert.True(Manager.newChallenger.isPlaying);
        // The order matters: the prefabs must be registered as boss, phaco, capybara.
        Assert.Equal(new[] { Manager.boss, Manager.phaco, Manager.capybara }, NetworkClient.prefabs.Values);
        Assert.True(Player.GetComponent<PlayerNetwork>().isLocalPlayer);
    }

    [Fact]
    public void PlayerShowsTheCommandLineNameAndOthersLoseLocalParts()
    {
        // The name comes from the first argument after the program path, so the test host must be
        // started with at least one argument or this indexing throws.
        var name = Environment.GetCommandLineArgs()[1];
        Assert.Equal(name, Player.GetComponent<PlayerNetwork>().usernameTxt.text);

        var other = UnityEngine.Object.Instantiate(Manager.playerPrefab);
        // One step lets the second player's start-up run; being non-local, it must lose its
        // movement and interaction components and keep only its Username child.
        Engine.Step();
        Assert.Null(other.GetComponent<Mouvements1>());
        Assert.Null(other.GetComponent<FPCSupport>());
        Assert.Equal(1, other.transform.childCount);
        Assert.Equal("Username", other.transform.GetChild(0).name);
        Assert.NotNull(Player.GetComponent<Mouvements1>());
    }

    [Fact]
    public void StartsWithoutANameArgument()
    {
        // Runs the built game as its own process with no name argument and scripts it over
        // standard input. ReadToEnd returns only when the game closes its output, so this test
        // waits until QuitGame ends it. The trailing space in "name=Player " requires the default
        // name to be exactly Player.
        var start = new System.Diagnostics.ProcessStartInfo("dotnet", "Example.dll") { RedirectStandardInput = true, RedirectStandardOutput = true };
        using var game = System.Diagnostics.Process.Start(start);
        game.StandardInput.WriteLine("click SecondMenu.StartGame\nwait 0.1\nclick PauseMenu.QuitGame");
        string output = game.StandardOutput.ReadToEnd();
        Assert.DoesNotContain("Exception", output);
        Assert.Contains("name=Player ", output);
    }

    [Fact]
    public void ClientSendsItsNameWithSetUsername()
    {
        Engine.Reset();
        Load("SampleScene");
        // With the server shut down, the name the player holds after one step has to come from the
        // client sending it.
        NetworkServer.Shutdown();
        Engine.Step();
        Assert.Equal(Environment.GetCommandLineArgs()[1], Player.GetComponent<PlayerNetwork>().username);
    }

    [Fact]
    public void WalkAlongTheFacingJumpAndFall()
    {
        // A 90 degree turn about y points forward along +x. Reaching x of about 6 in 0.5 s means a
        // walking speed of about 12 units per second (12 × 0.5 = 6), with z staying at 0.
        Player.transform.rotation = Quaternion.Euler(0, 90, 0);
        Input.SetAxis("Vertical", 1);
        Engine.Run(0.5f);
        Assert.Equal(6, Player.transform.position.x, 1);
        Assert.Equal(0, Player.transform.position.z, 1);

        Input.SetAxis("Vertical", 0);
        Press("Jump");
        Engine.Run(0.3f);
        Assert.True(Player.transform.position.y > 1.5f);
        Engine.Run(2);
        // After the jump the player lands back at y 1, the standing height checked to two
        // decimals.
        Assert.Equal(1, Player.transform.position.y, 2);

        // With canMove off the player still falls from y 5 to the ground, but the Vertical input
        // moves it neither in x nor in z.
        Player.GetComponent<Mouvements1>().canMove = false;
        Player.transform.position = new Vector3(0, 5, 0);
        Input.SetAxis("Vertical", 1);
        Engine.Run(2);
        Assert.Equal(new Vector3(0, 1, 0), Player.transform.position);
    }

    [Fact]
    public void LookTurnsTheBodyAndTiltsTheCameraWithinNinetyDegrees()
    {
        Assert.Equal(CursorLockMode.Locked, Cursor.lockState);
        // A single frame of Mouse X at 10.8 must turn the body a quarter turn, so that forward
        // points along +x.
        Input.SetAxis("Mouse X", 10.8f);
        Engine.Step();
        Assert.Equal(1, Player.transform.forward.x, 2);

        Input.SetAxis("Mouse X", 0);
        Input.SetAxis("Mouse Y", 10);
        Engine.Run(1);
        // After a second of upward look the camera points straight up, and no further. Once
        // canRotate is off, downward input leaves it there.
        Assert.Equal(1, Camera.main.transform.forward.y, 3);

        Find<Souris1>().canRotate = false;
        Input.SetAxis("Mouse Y", -10);
        Engine.Run(1);
        Assert.Equal(1, Camera.main.transform.forward.y, 3);
    }

    [Fact]
    public void HungerDrainsCapsAtHundredAndDeathStopsThePlayer()
    {
        Engine.Run(2);
        // Hunger drains 0.5 per second, counted from one 60th of a second after the start. With
        // Time.time at 2.25 this expects about 100 − 0.5 × 2.2333 ≈ 98.88, and the slider shows
        // that value truncated to 98.
        Assert.Equal(100 - 0.5f * (Time.time - 1 / 60f), Stats.hunger, 2);
        Assert.Equal((int)Stats.hunger, Menu.hungerSlider.value);

        // Both stats start over the limit, and one frame must bring each of them back to 100.
        Stats.hunger = Stats.health = 150;
        Engine.Step();
        Assert.Equal((100f, 100f), (Stats.hunger, Stats.health));

        // From the capped 100, 99 damage leaves 1 health, which is not death. The next 1 brings it
        // to 0 and shows the death screen.
        Stats.TakeDamage(99);
        Assert.False(Menu.deathScreen.activeSelf);
        Stats.TakeDamage(1);
        Assert.True(Menu.deathScreen.activeSelf);
        Assert.False(Player.GetComponent<Mouvements1>().enabled || Player.GetComponent<FPCSupport>().enabled);
    }

    [Fact]
    public void StarvingShowsTheDeathScreen()
    {
        Stats.hunger = 0;
        Engine.Step();
        Assert.True(Stats.ded && Menu.deathScreen.activeSelf);
    }

    [Fact]
    public void PickUpFillsTheInventoryUpToItsCapacity()
    {
        var wood = PickUp(0);
        // This is checked with == as Unity objects are, since their equality treats a destroyed
        // object as null and Assert.Null would not. Id 0 gives "Bois" and id 2 gives "Pomme".
        Assert.True(wood == null);
        PickUp(2);
        Assert.Equal(new[] { "Bois", "Pomme" }, Items);

        // With the capacity cut to the two items already held, a third pickup is refused with a
        // log line, and the item stays in the world.
        Find<FPCSupport>().slotscount = 2;
        string log = Output(() => wood = PickUp(0));
        Assert.Contains("Inventory is full", log);
        Assert.True(wood != null);
        Assert.Equal(2, Items.Length);
    }

    [Fact]
    public void NoInteractionWithinTheCooldown()
    {
        var wood = Find<Tree>().wood;
        UnityEngine.Object.Instantiate(wood, new Vector3(0, 1.5f, 2), Quaternion.identity);
        var second = UnityEngine.Object.Instantiate(wood, new Vector3(0, 1.5f, 2.5f), Quaternion.identity);
        Face(new Vector3(0, 0, 2));
        // The two presses come in consecutive frames. The first takes the nearer wood at z 2, and
        // the second falls within the cooldown, so the wood at z 2.5 survives.
        Press("Fire1");
        Press("Fire1");
        Assert.Single(Items);
        Assert.True(second != null);
    }

    [Fact]
    public void ChoppingATreeFourTimesDropsWood()
    {
        var tree = Find<Tree>();
        var drop = tree.transform.position + tree.itemOffset;
        Face(tree.transform.position);
        Interact();
        Assert.True(Player.GetComponent<AudioSource>().isPlaying);
        // One hit takes 25, and the remaining 75 needs three more hits (75 − 3 × 25 = 0). The wood
        // is then dropped at the tree's position plus itemOffset, and the fifth Interact picks it
        // up.
        Assert.Equal(75, tree.health);
        Interact();
        Interact();
        Interact();
        Assert.True(tree == null);
        var wood = GameObject.FindWithTag("Item");
        Assert.Equal(drop, wood.transform.position);

        Interact();
        Assert.Equal(new[] { "Bois" }, Items);
    }

    [Fact]
    public void AChestGivesItsItemAndGoes()
    {
        var chest = Find<Chest>();
        Face(chest.transform.position);
        Interact();
        Assert.Equal(new[] { "Pomme" }, Items);
        Assert.True(chest == null);
    }

    [Fact]
    public void KillingACapybaraGivesMeat()
    {
        var capybara = Find<CapybAI>();
        // The capybara is moved in front of the player, because its own spawn point is not where
        // Face puts the player.
        capybara.transform.position = new Vector3(0, 1, 2);
        Face(capybara.transform.position);
        Interact();
        Assert.Equal(new[] { "Viande" }, Items);
        Assert.True(capybara == null);
    }

    [Fact]
    public void KillingAPhacoCountsTheKill()
    {
        var phaco = UnityEngine.Object.Instantiate(Manager.phaco, new Vector3(0, 1, 2), Quaternion.identity);
        Face(phaco.transform.position);
        Interact();
        Assert.Equal(1, Manager.killed);
        Assert.True(phaco == null);
    }

    [Fact]
    public void TheBossComesOnce15SecondsAfter15KillsAndKillingItWins()
    {
        // Setting mobCount to 0 keeps night spawns out, so the only Deplacements that can appear
        // is the boss. It must arrive between 14.5 and 15.5 s after the kill count is reached, and
        // it must not come a second time when the count rises to 20.
        Find<NightDayCycle>().mobCount = 0;
        Manager.killed = 15;
        Engine.Run(14.5f);
        Assert.Empty(UnityEngine.Object.FindObjectsOfType<Deplacements>());
        Engine.Run(1);
        var boss = Assert.Single(UnityEngine.Object.FindObjectsOfType<Deplacements>());
        Assert.True(boss.isBoss);
        Assert.InRange(Vector3.Distance(Manager.mobSpawnPoint.position, boss.transform.position), 0, 3);
        Manager.killed = 20;
        Engine.Run(16);
        Assert.Single(UnityEngine.Object.FindObjectsOfType<Deplacements>());

        boss.Kill();
        Assert.True(Menu.endScreen.activeSelf && Menu.endScreen.GetComponent<AudioSource>().isPlaying);
        Assert.False(Stats.enabled || Player.GetComponent<Mouvements1>().enabled || Find<FPCSupport>().enabled);
    }

    [Fact]
    public void TheInventoryButtonShowsAndHidesThePanel()
    {
        Press("Inventory");
        Assert.True(Menu.inventory.activeSelf && Cursor.visible);
        Assert.Equal(CursorLockMode.None, Cursor.lockState);
        Assert.False(Find<Souris1>().canRotate || Find<Mouvements1>().canMove);
        Press("Inventory");
        Assert.False(Menu.inventory.activeSelf || Cursor.visible);
        Assert.Equal(CursorLockMode.Locked, Cursor.lockState);
        Assert.True(Find<Souris1>().canRotate && Find<Mouvements1>().canMove);
    }

    [Fact]
    public void CraftTradesTheFirstThreeWoodForTheSwordOnce()
    {
        // Two wood are not enough, and this first Craft changes nothing.
        PickUp(0);
        PickUp(0);
        Menu.Craft();
        Assert.Equal(new[] { "Bois", "Bois" }, Items);

        // The slots now hold Bois, Bois, Pomme, Bois, Bois. The craft empties the first three Bois
        // and adds Épée after the remaining Bois, which leaves Pomme, Bois, Épée. The step lets
        // the result appear before it is read.
        PickUp(2);
        PickUp(0);
        PickUp(0);
        Menu.Craft();
        Engine.Step();
        Assert.Equal(new[] { "Pomme", "Bois", "Épée" }, Items);
        Assert.True(Find<FPCSupport>().epeee.activeSelf && Find<FPCSupport>().chibreObj.activeSelf);

        // The sword is made only once: the 1 leftover wood plus 2 new ones make 3 wood, and they
        // stay.
        PickUp(0);
        PickUp(0);
        Menu.Craft();
        Engine.Step();
        Assert.Equal(3, Items.Count(i => i == "Bois"));
    }

    [Fact]
    public void EatingAddsFoodAndRemovesTheSlot()
    {
        PickUp(3);
        Stats.hunger = Stats.health = 50;
        Find<FPCSupport>().slots[0].ConsumeElement();
        // Food id 3 adds 40 hunger and 10 health, so 50 and 50 become 90 and 60. The slot and its
        // UI child are gone only after the next step.
        Assert.Equal((90f, 60f), (Stats.hunger, Stats.health));
        Engine.Step();
        Assert.Empty(Items);
        Assert.Equal(0, Menu.InventorySlots.childCount);
    }

    [Fact]
    public void EscapeTogglesThePauseMenuUnlessStarved()
    {
        Press("Escape");
        Assert.True(Menu.menuUI.activeSelf && Cursor.visible);
        Assert.False(Menu.gameUI.activeSelf || Find<Mouvements1>().canMove || Find<Souris1>().enabled);
        Press("Escape");
        Assert.True(Menu.gameUI.activeSelf && Find<Mouvements1>().canMove && Find<Souris1>().enabled);

        // With hunger below zero the player counts as starved, and Escape no longer opens the
        // pause menu.
        Stats.hunger = -1;
        Press("Escape");
        Assert.False(Menu.menuUI.activeSelf);

        Assert.True(Quits(Menu.QuitGame));
        // The scene change applies at the end of the frame, so a step is needed before the active
        // scene reads SecondMenu.
        Menu.LoadMenu();
        Engine.Step();
        Assert.Equal("SecondMenu", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void PhacoPatrolsChasesTheNearestPlayerAndAttacks()
    {
        // At x 40 the phaco is out of reach and patrols at speed 3. At x 8 from a player near the
        // origin it chases at speed 10 and bites for 15 each second: 100, then 85, then 70.
        var phaco = UnityEngine.Object.Instantiate(Manager.phaco, new Vector3(40, 1, 0), Quaternion.identity).GetComponent<Deplacements>();
        Engine.Run(1);
        Assert.Equal(3, phaco.agent.speed);
        Assert.NotEqual(40, phaco.transform.position.x);

        phaco.transform.position = new Vector3(8, 1, 0);
        Engine.Step();
        Assert.Equal(10, phaco.agent.speed);
        Assert.Equal(Player.transform, phaco.player);
        Engine.Run(1);
        Assert.Equal(85, Stats.health);
        Engine.Run(1);
        Assert.Equal(70, Stats.health);
    }

    [Fact]
    public void CapybaraWalksToGroundPointsOnTheServerOnly()
    {
        var start = new Vector3(50, 1, 50);
        var capybara = UnityEngine.Object.Instantiate(Find<CapybAI>(), start, Quaternion.identity);
        Engine.Step();
        // Destinations lie on the ground at y 0, offset by −10 to 9 in x and z from where the
        // capybara stands.
        Assert.Equal(0, capybara.dest.y);
        Assert.InRange(capybara.dest.x - start.x, -10, 9);
        Assert.InRange(capybara.dest.z - start.z, -10, 9);
        Engine.Run(0.5f);
        Assert.NotEqual(start, capybara.transform.position);

        capybara.transform.position = capybara.dest;
        var reached = capybara.dest;
        Engine.Run(0.1f);
        Assert.NotEqual(reached, capybara.dest);

        // Once the server is down the capybara no longer picks destinations, so reaching one
        // leaves dest unchanged.
        NetworkServer.Shutdown();
        capybara.transform.position = reached = capybara.dest;
        Engine.Run(0.1f);
        Assert.Equal(reached, capybara.dest);
    }

    [Fact]
    public void EachNightSpawnsMobCountPhacosOnce()
    {
        var sun = Find<NightDayCycle>();
        Engine.Run(14);
        Assert.False(sun.isNight);
        // The sun turns 12 degrees per second, counted from one 60th of a second after the start.
        // At 14.25 s that is about 170.8 degrees, which is still day; at 16.25 s it is about 194.8
        // degrees, and night has begun.
        Assert.Equal(MathF.Cos(MathF.PI / 180 * 12 * (Time.time - 1 / 60f)), sun.transform.forward.z, 3);
        Engine.Run(2);
        Assert.True(sun.isNight);
        Assert.Equal(2, GameObject.FindGameObjectsWithTag("Phacco").Length);
        Engine.Run(10);
        // Staying 10 more seconds in the same night must not spawn again. At 46.25 s the angle is
        // about 554.8 degrees, which is 194.8 degrees into the second night, and that night adds
        // another two.
        Assert.Equal(2, GameObject.FindGameObjectsWithTag("Phacco").Length);
        Engine.Run(20);
        Assert.Equal(4, GameObject.FindGameObjectsWithTag("Phacco").Length);
    }
}
