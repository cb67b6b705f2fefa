/*
 * Fills the stats panel from the saved data. setParams stores the manager and moves the panel
 * under MainMenuUI, and updateStats writes total games, whole seconds played and the most played
 * discipline. onBackPress starts the closing animation and hands back-key control to the main menu
 * manager. Update then hides the panel once AnimEnd reports that the animation has ended.
 */
using UnityEngine;
using UnityEngine.UI;

public class StatsManager : MonoBehaviour, ManagerInterface {
	public Boton back;
    [Header("")]
    public Text gamesPlayed;
    public Text timePlayed;
    public Text favGame;

    public GameObject statsUI;
	public bool backing;

	private Manager manager;

	public void onBackPress () {
		backing = true;
		statsUI.GetComponent<Animator> ().SetBool ("play", false);
		manager.actualManager = FindObjectOfType<MainMenuManager> ();
	}

	public void setParams (Manager manager) {
		this.manager = manager;
		GameObject statsCanvas = statsUI.transform.parent.gameObject;
		statsUI.transform.SetParent (GameObject.FindGameObjectWithTag ("MainMenuUI").transform);
		GameObject.Destroy (statsCanvas);
	}

	private void Start () {
        back.onClick = delegate {
            onBackPress();
        };
    }

	private void Update () {
		if (backing) {
			if (GameObject.FindGameObjectWithTag ("StatsUI").GetComponent<AnimEnd> ().end) {
				GameObject.FindGameObjectWithTag ("StatsUI").SetActive (false);
				statsUI.gameObject.SetActive (false);
				backing = false;
			}
		}
    }

    public void updateStats() {
        // Before setParams has stored a manager, the method returns and the texts keep their
        // current values.
        if(manager == null)
        {
            return;
        }
        gamesPlayed.text = (manager.dataSaved.gamesCienMetros + manager.dataSaved.gamesMaraton + manager.dataSaved.gamesPiragua + manager.dataSaved.gamesVallas).ToString();
        // The cast drops the fraction, so 125.9 seconds shows as 125s.
        timePlayed.text = ((int) manager.dataSaved.time) + "s";

        int maxIndex = -1;
        // Because the comparison is strict and starts at 0, ties keep the earliest index. If every
        // count is 0, maxIndex stays -1 and None is shown. With counts 3, 5, 5, 1, index 1 wins
        // and Marathon is shown.
        float maxValue = 0;

        // The order of these counts must match the switch cases below, which map each index to its
        // label.
        float[] mGameValues = { manager.dataSaved.gamesCienMetros, manager.dataSaved.gamesMaraton, manager.dataSaved.gamesPiragua, manager.dataSaved.gamesVallas};

        for(int i = 0; i < mGameValues.Length; i++)
        {
            if(mGameValues[i] > maxValue)
            {
                maxIndex = i;
                maxValue = mGameValues[i];
            }
        }

        string favGame = string.Empty;

        switch (maxIndex)
        {
            case 0:
                favGame = "100m";
                break;
            case 1:
                favGame = "Marathon";
                break;
            case 2:
                favGame = "Canoeing";
                break;
            case 3:
                favGame = "Hurdles";
                break;
            default:
                favGame = "None";
                break;
        }

        this.favGame.text = favGame;
    }
}
