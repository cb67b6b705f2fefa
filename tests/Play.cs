using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// A start of the example in a save folder of its own, with what it printed.
/// </summary>
public sealed class Play : IDisposable {
    readonly TextWriter console = Console.Out;
    readonly StringWriter output = new StringWriter();
    readonly string folder = Directory.CreateTempSubdirectory().FullName;

    public Play(string save = null) {
        if (save != null) {
            File.WriteAllText(Path.Combine(folder, "bestScores.dat"), save);
        }
        Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", folder);
        Console.SetOut(output);
        Game.Start();
    }

    /// <summary>
    /// Runs the commands and gives what they printed.
    /// </summary>
    public string Do(params string[] commands) {
        int start = output.GetStringBuilder().Length;
        foreach (string command in commands) {
            Game.Execute(command);
        }
        return output.ToString().Substring(start);
    }

    /// <summary>
    /// Runs frames until the condition holds, ten minutes at most, and gives what they printed.
    /// </summary>
    public string Until(Func<bool> condition) {
        int start = output.GetStringBuilder().Length;
        for (int i = 0; i < 36000 && !condition(); i++) {
            Engine.Step();
        }
        Assert.True(condition());
        return output.ToString().Substring(start);
    }

    /// <summary>
    /// Past the splash, in the main menu.
    /// </summary>
    public static Play Menu(string save = null) {
        var play = new Play(save);
        play.Do("run 2");
        return play;
    }

    /// <summary>
    /// From the menu into the race, past the countdown.
    /// </summary>
    public static Play Race(string button, string save = null) {
        Play play = Menu(save);
        play.Do("click Play", "click " + button, "run 2", "touch", "run 3.5");
        return play;
    }

    public DataSaved Saved => JsonUtility.FromJson<DataSaved>(File.ReadAllText(Path.Combine(folder, "bestScores.dat")));

    public static T Find<T>() where T : Behaviour => UnityEngine.Object.FindObjectOfType<T>();

    public static GameObject[] Named(string name) => Engine.Objects.Where(g => g.name == name).ToArray();

    public static string ActiveScene => SceneManager.GetActiveScene().name;

    public void Dispose() {
        Console.SetOut(console);
        Directory.Delete(folder, true);
    }
}
