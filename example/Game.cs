// The start: does the engine's part for the scripts of src/. It registers the scenes, built in
// code with the inspector values and wiring the scripts expect, loads MainMenu and runs frames,
// taking typed commands as a player's touches, clicks and keys.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The pointer events of a pad: what its pointer down and up call.
/// </summary>
public class Pad : MonoBehaviour {
    public UnityAction down, up;
}

public static class Game {
    public const string Help = "commands: run SECONDS, click NAME, key NAME, hold NAME, release NAME, touch, down NAME, up NAME, show, quit";

    public static void Main() {
        Start();
        Console.WriteLine(Help);
        string line;
        while ((line = Console.ReadLine()) != null && Execute(line)) {
        }
    }

    public static void Start() {
        Engine.Reset();
        Engine.RegisterScene("MainMenu", Scenes.MainMenu);
        Engine.RegisterScene("GameOver", Scenes.GameOver);
        Engine.RegisterScene("Pause", Scenes.Pause);
        Engine.RegisterScene("100m", () => Scenes.Runner(typeof(Atletismo), 30.6f, 10));
        Engine.RegisterScene("Maraton", () => Scenes.Runner(typeof(Maraton), 304, 329));
        Engine.RegisterScene("Vallas", Scenes.Vallas);
        Engine.RegisterScene("Piragua", Scenes.Piragua);
        SceneManager.LoadSceneAsync("MainMenu", LoadSceneMode.Additive);
    }

    /// <summary>
    /// Runs one command; false once the game has quit.
    /// </summary>
    public static bool Execute(string line) {
        string[] words = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
        string command = words.Length > 0 ? words[0] : "", name = words.Length > 1 ? words[1].Trim() : "";
        Button button = Active<Button>(name);
        Pad pad = Active<Pad>(name);
        switch (command) {
            case "run":
                Engine.Run(float.Parse(name, System.Globalization.CultureInfo.InvariantCulture));
                return !Engine.quitting;
            case "click" when button != null:
                button.onClick.Invoke();
                break;
            case "down" when pad != null:
                pad.down();
                break;
            case "up" when pad != null:
                pad.up();
                break;
            case "key" when Enum.TryParse(name, out KeyCode key):
                Engine.PressKey(key);
                break;
            case "hold" when Enum.TryParse(name, out KeyCode key):
                Engine.HoldKey(key);
                break;
            case "release" when Enum.TryParse(name, out KeyCode key):
                Engine.ReleaseKey(key);
                break;
            case "touch":
                Engine.Touch();
                break;
            case "show":
                Show();
                return true;
            case "quit":
                return false;
            case "":
                return true;
            default:
                Console.WriteLine(name != "" ? "no active " + name + " to " + command : Help);
                return true;
        }
        Engine.Step();
        return !Engine.quitting;
    }

    static T Active<T>(string name) =>
        Engine.Objects.Where(g => g.name == name && g.activeInHierarchy).Select(g => g.GetComponent<T>()).FirstOrDefault(c => c != null);

    static void Show() {
        GameObject[] active = Engine.Objects.Where(g => g.activeInHierarchy).ToArray();
        Console.WriteLine("texts: " + string.Join(", ", active.Select(g => g.GetComponent<Text>()).Where(t => t != null && t.enabled).Select(t => t.name + "=" + t.text)));
        Console.WriteLine("images: " + string.Join(", ", active.Select(g => g.GetComponent<Image>()).Where(i => i != null && i.sprite != null).Select(i => i.name + "=" + i.sprite.name)));
        Console.WriteLine("labels: " + string.Join(", ", Engine.labels));
        Console.WriteLine("panels: " + string.Join(", ", active.Where(g => g.tag.EndsWith("UI")).Select(g => g.name + (g.GetComponent<Animator>().GetBool("play") ? " (play)" : ""))));
        GameObject player = GameObject.FindGameObjectWithTag("Player");
        if (player != null) {
            Console.WriteLine("player: " + player.transform.position);
        }
        AudioSource music = UnityEngine.Object.FindObjectOfType<SoundMusicManager>().GetComponent<AudioSource>();
        Console.WriteLine("music: " + (music.isPlaying ? music.clip.name : "none") + ", volume " + music.volume);
    }
}
