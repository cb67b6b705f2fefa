/*
 * Holds a card's Join button, three images, money text and id.
 */
using UnityEngine;
using UnityEngine.UI;

public class TournamentCard : MonoBehaviour {
	public Boton Join;
	public Image gameOne, gameTwo, gameThree;
	public Text money;
	public string id;
}
