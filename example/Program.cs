// The start: does the engine's part. It loads the title menu, then reads one line of input at a time
// and prints a status line after each. Lines:
//   press NAME...               buttons, keys or mouse buttons pressed in one frame
//   axis NAME VALUE             an input axis held at VALUE
//   wait SECONDS                frames for that long
//   click Type[N].Method [ARG]  a UI button: calls the handler on the first (or N-th) live Type
using System;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Program
{
    public static void Main()
    {
        bool quit = false;
        // The handler only sets a flag, so the loop stops after the current line and its status
        // line are done.
        Application.quitting += () => quit = true;
        // Subscribed before the first load so that every scene, this first one included, gets
        // built by Scenes.Build.
        SceneManager.sceneLoaded += Scenes.Build;
        SceneManager.LoadScene("SecondMenu");
        // The engine carries out a requested scene load at the end of Engine.Step, so one frame
        // runs before the first status line is printed.
        Engine.Step();
        Console.WriteLine(Status());
        string line;
        while (!quit && (line = Console.ReadLine()) != null)
        {
            // A failing command prints its message and the loop goes on. An exception thrown
            // inside a clicked handler arrives wrapped by reflection, so the inner message is
            // shown instead.
            try { Do(line.Trim()); }
            catch (Exception e) { Console.WriteLine("? " + (e.InnerException ?? e).Message); }
            Console.WriteLine(Status());
        }
    }

    static void Do(string line)
    {
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return;
        var rest = line.Substring(words[0].Length).Trim();
        switch (words[0])
        {
            case "press":
                foreach (var name in words.Skip(1)) Input.Press(name);
                Engine.Step();
                break;
            case "axis":
                // The axis name is everything before the last space and may itself hold spaces, so
                // 'Mouse X 0.5' sets 'Mouse X' to 0.5. When no value is given, LastIndexOf gives
                // -1 and Substring throws.
                Input.SetAxis(rest.Substring(0, rest.LastIndexOf(' ')), Number(words[^1]));
                break;
            case "wait":
                // Engine.Run steps round(seconds × 60) frames, so 'wait 0.5' runs 30 frames.
                Engine.Run(Number(rest));
                break;
            case "click":
                // The groups are the type, an optional index, the method and an optional argument;
                // 'click Foo[1].Bar 3' gives Foo, 1, Bar and '3'.
                var m = Regex.Match(rest, @"^(\w+)(?:\[(\d+)\])?\.(\w+)(?: (.+))?$");
                if (!m.Success) throw new FormatException("click Type.Method [ARG] or click Type[N].Method [ARG]");
                // The type is found by its simple name among the types in PauseMenu's assembly; an
                // unknown name makes First throw.
                var type = typeof(PauseMenu).Assembly.GetTypes().First(t => t.Name == m.Groups[1].Value);
                // Only live objects count, and an index past the end throws.
                var target = UnityEngine.Object.FindObjectsOfType(type)[m.Groups[2].Success ? int.Parse(m.Groups[2].Value) : 0];
                var method = type.GetMethod(m.Groups[3].Value);
                // Every parameter gets the same argument text, converted to that parameter's type
                // with the invariant culture, or null when no argument was given.
                var args = method.GetParameters().Select(p => m.Groups[4].Success ? Convert.ChangeType(m.Groups[4].Value, p.ParameterType, CultureInfo.InvariantCulture) : null);
                method.Invoke(target, args.ToArray());
                // The frame stepped here lets the handler's effects, such as a destroyed object or
                // a scene load, show in the status line.
                Engine.Step();
                break;
            default:
                throw new FormatException("press, axis, wait or click");
        }
    }

    static float Number(string text) => float.Parse(text, CultureInfo.InvariantCulture);

    static string Status()
    {
        var status = string.Format(CultureInfo.InvariantCulture, "t={0:F2} scene={1} cursor={2}{3}",
            Time.time, SceneManager.GetActiveScene().name, Cursor.lockState, Cursor.visible ? "" : " hidden");
        var menu = UnityEngine.Object.FindObjectOfType<PauseMenu>();
        var player = UnityEngine.Object.FindObjectOfType<FPCSupport>();
        // Without both a PauseMenu and an FPCSupport the scene counts as a menu: the settings are
        // added when a SettingsMenu is live, and otherwise only the base line is returned.
        if (menu == null || player == null)
        {
            var settings = UnityEngine.Object.FindObjectOfType<SettingsMenu>();
            if (settings == null) return status;
            settings.audiomixer.GetFloat("Volume", out float volume);
            return status + $" settings: screen={Screen.width}x{Screen.height} fullScreen={Screen.fullScreen} volume={volume}"
                + $" resolutions={string.Join(",", settings.resolutiondropdown.options.Select(o => o.text))} selected={settings.resolutiondropdown.value}";
        }
        var stats = player.GetComponent<Stats>();
        var capybaras = GameObject.FindGameObjectsWithTag("Capybara");
        var phacos = GameObject.FindGameObjectsWithTag("Phacco");
        // This is the capybara or Phacco-tagged object nearest the player; when there is none it
        // is null, which leaves the nearest field empty.
        var near = capybaras.Concat(phacos)
            .OrderBy(g => Vector3.Distance(g.transform.position, player.transform.position)).FirstOrDefault();
        // These are the names of the canvas's direct children that are themselves active, e.g.
        // 'Game UI,Inventory Panel' as Scenes builds it, before any script changes them.
        var panels = Enumerable.Range(0, menu.transform.childCount).Select(menu.transform.GetChild).Where(t => t.gameObject.activeSelf).Select(t => t.name);
        return status + string.Format(CultureInfo.InvariantCulture,
            " name={0} pos={1} hunger={2:F1} health={3:F0} items=[{4}] kills={5} night={6} capybaras={7} phacos={8} nearest={9}{10} ui=[{11}]",
            player.GetComponent<PlayerNetwork>().usernameTxt.text, player.transform.position, stats.hunger, stats.health,
            string.Join(",", player.slots.Where(s => s != null).Select(s => s.item.name)),
            UnityEngine.Object.FindObjectOfType<CustomNetworkManager>().killed,
            UnityEngine.Object.FindObjectOfType<NightDayCycle>().isNight,
            capybaras.Length, phacos.Length,
            near?.tag, near?.transform.position, string.Join(",", panels));
    }
}
