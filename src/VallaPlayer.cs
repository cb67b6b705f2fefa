/*
 * Knocks down a touched hurdle unless the runner is jumping: Vallas speed is set to 0 and the
 * collider's sprite becomes caida.
 */
using UnityEngine;
using UnityEngine.UI;

public class VallaPlayer : MonoBehaviour {

	public Sprite caida;

	void OnTriggerEnter2D(Collider2D col){

		if (!FindObjectOfType<Vallas> ().saltando) {

			FindObjectOfType<Vallas> ().velocidad = 0;

			col.GetComponent<SpriteRenderer> ().sprite = caida;
		}
	}

	void OnTriggerExit2D(Collider2D col){
		GetComponent<Animator> ().SetBool ("saltar", false);
	}


}
