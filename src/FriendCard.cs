/*
 * Holds references to a card's two Text fields, two Boton buttons and gid.
 */
using UnityEngine;
using UnityEngine.UI;

public class FriendCard : MonoBehaviour {
    public Text teamname;
    public Text medallas;
    public Boton acept;
    public Boton decline;
    private string gid;
}
