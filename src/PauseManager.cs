using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Manages the pause menu of the game. 
/// </summary>
public class PauseManager : MonoBehaviour, ManagerInterface {
    /// <summary>
    /// Play, back and restart buttons.
    /// </summary>
    public Boton back, restart, play;

    /// <summary>
    /// Score and best score.
    /// </summary>
    public Text score;
    /// <summary>
    /// A best score of -1 shows as "--", the same as on the game over panel.
    /// </summary>
    public Text bestScore;

    /// <summary>
    /// Actual game manager.
    /// </summary>
    public Juego actualManager;

    public void Start()
    {
    }

    public void Update()
    {
        // Nothing is shown until a game manager is assigned.
        if (actualManager != null)
        {
            if (actualManager.bestScore == -1)
            {
                bestScore.text = "--";
            }
            else
                bestScore.text = actualManager.bestScore.ToString("0.00").Replace('.', ',');
            score.text = actualManager.score.ToString("0.00").Replace('.', ',');
        }
    }

    public void setParams(Manager manager)
    {
    }

    /// <summary>
    /// Call when the back button pressed.
    /// </summary>
    public void onBackPress () {
    }
}
