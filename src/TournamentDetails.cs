using UnityEngine.UI;
using UnityEngine;
 
/// <summary>
/// Holds one tournament's figures; no behaviour of its own.
/// </summary>
public class TournamentDetails : MonoBehaviour {
	public float yourBestScore;
	public float timeToBeat;
	public float roundEndTime;
	public Sprite disciplina;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
