/*
 * Forwards each Button click to the onClick delegate as it stands at click time. The delegate
 * starts empty, so reassigning it needs no new listener.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Button))]
[RequireComponent(typeof(Image))]
public class Boton : MonoBehaviour {

    public delegate void onClickListener();
    public onClickListener onClick;
    public bool isDown;

    void Awake()
    {
        GetComponent<Button>().onClick.AddListener(() => { onClick(); });
        onClick = () => { };

    }
}
