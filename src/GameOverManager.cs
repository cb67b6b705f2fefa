using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Manages the game over panel of the game. 
/// </summary>
public class GameOverManager : MonoBehaviour, ManagerInterface {
    /// <summary>
    /// Back and restart buttons
    /// </summary>
    public Boton back, restart;

    /// <summary>
    /// Score of the actual played game, and the best scores of all the times.
    /// </summary>
    public Text score;
    /// <summary>
    /// A best score of -1 means none yet and is shown as "--".
    /// </summary>
    public Text bestScore;

    /// <summary>
    /// The new record gameobject.
    /// </summary>
    public GameObject newRecord;

    /// <summary>
    /// The actual manager of the game.
    /// </summary>
    public Juego actualManager;

        public void Start() {
    }

    /// <summary>
    /// Updated the score div and new record div.
    /// </summary>
        public void Update() {
        // Nothing is shown until a game manager is assigned.
        if (actualManager != null) {
            if (actualManager.bestScore == -1) {
                bestScore.text = "--";
            } else
                bestScore.text = actualManager.bestScore.ToString ("0.00").Replace ('.', ',');
            score.text = actualManager.score.ToString ("0.00").Replace ('.', ',');

            // The record marker follows the game manager every frame.
            newRecord.SetActive (actualManager.newRecord);
        }
    }

    /// <summary>
    /// Sets the parameters.
    /// </summary>
    /// <param name="manager">Manager.</param>
    public void setParams (Manager manager) {
    }

    /// <summary>
    /// Call when the back button pressed.
    /// </summary>
    public void onBackPress () {
    }
}
