/*
 * Assigns the main camera to this object's Canvas at start.
 */
using UnityEngine;

public class CanvasGetCamera : MonoBehaviour {

    void Start()
    {
        GetComponent<Canvas>().worldCamera = Camera.main;
    }
}
