using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Scenes are built by the example's scene code, as the program joins them; each test starts from Engine.Reset().
public abstract class GameTest
{
    static GameTest() => SceneManager.sceneLoaded += Scenes.Build;

    protected GameTest() => Engine.Reset();

    protected static void Load(string scene)
    {
        SceneManager.LoadScene(scene);
        Engine.Step();
    }

    protected static T Find<T>() where T : Object => Object.FindObjectOfType<T>();
    protected static GameObject Player => GameObject.FindWithTag("Player");
    protected static string[] Items => Find<FPCSupport>().slots.Where(s => s != null).Select(s => s.item.name).ToArray();

    // Stands the player 2 units before the point, looking at it level with the eyes.
    protected static void Face(Vector3 point)
    {
        Player.transform.position = new Vector3(point.x, 1, point.z - 2);
        Player.transform.rotation = Quaternion.identity;
    }

    protected static void Press(string name)
    {
        Input.Press(name);
        Engine.Step();
    }

    // Interacts with what the camera looks at, then lets the interaction cooldown pass.
    protected static void Interact()
    {
        Press("Fire1");
        Engine.Run(0.25f);
    }

    protected static GameObject PickUp(int id)
    {
        var item = Object.Instantiate(Find<Tree>().wood, new Vector3(0, 1.5f, 2), Quaternion.identity);
        item.GetComponent<ItemsVariable>().id = id;
        Face(item.transform.position);
        Interact();
        return item;
    }

    protected static bool Quits(System.Action action)
    {
        bool quit = false;
        System.Action quitting = () => quit = true;
        Application.quitting += quitting;
        action();
        Application.quitting -= quitting;
        return quit;
    }

    protected static string Output(System.Action action)
    {
        var console = System.Console.Out;
        var output = new StringWriter();
        System.Console.SetOut(output);
        try { action(); }
        finally { System.Console.SetOut(console); }
        return output.ToString();
    }
}
