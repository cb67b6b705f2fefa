using System.IO;
using UnityEngine;

/// <summary>
/// Data of the player that is kept on the device: options, play counts and best scores.
/// </summary>
[System.Serializable]
public class DataSaved {
    public string name;
    public bool musica;
    public bool sonido;
    public float time;
    public int gamesCienMetros;
    public int gamesMaraton;
    public int gamesVallas;
    public int gamesPiragua;
    /// <summary>
    /// -1 marks a game with no best score.
    /// </summary>
    public float cienMetros = -1f;
    public float maraton = -1f;
    public float vallas = -1f;
    public float piragua = -1f;

    /// <summary>
    /// Writes the data to the save file.
    /// </summary>
    public void save () {
        Debug.Log (Application.persistentDataPath + "/bestScores.dat");
        File.WriteAllText (Application.persistentDataPath + "/bestScores.dat", JsonUtility.ToJson (this));
    }

    /// <summary>
    /// Reads the data from the save file, or sets the default options if there is none.
    /// </summary>
    /// <param name="manager">Manager that gets the team name.</param>
    public void load (Manager manager) {
        Debug.Log (Application.persistentDataPath + "/bestScores.dat");
        if (File.Exists (Application.persistentDataPath + "/bestScores.dat")) {
            DataSaved data = null;
            try {
                // Unreadable JSON throws ArgumentException; it is treated like a missing file.
                data = JsonUtility.FromJson<DataSaved> (File.ReadAllText (Application.persistentDataPath + "/bestScores.dat"));
            } catch (System.ArgumentException) {
                data = null;
            }
            // With no usable data, music and sound turn on and every other field keeps its
            // default.
            if (data == null) {
                musica = true;
                sonido = true;
                return;
            }
            name = data.name;
            // The saved name is also handed to the Manager for the menu.
            manager.teamname = name;
            musica = data.musica;
            sonido = data.sonido;
            time = data.time;
            gamesCienMetros = data.gamesCienMetros;
            gamesMaraton = data.gamesMaraton;
            gamesVallas = data.gamesVallas;
            gamesPiragua = data.gamesPiragua;
            cienMetros = data.cienMetros;
            maraton = data.maraton;
            vallas = data.vallas;
            piragua = data.piragua;
        } else {
            musica = true;
            sonido = true;
        }
    }
}
