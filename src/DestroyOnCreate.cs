using UnityEngine;

/* Utility class that moves the children of the game object this script is attached to onto the main camera, then destroys that game object when the scene starts. */
public class DestroyOnCreate : MonoBehaviour
{
    private void Start()
    {
        while (transform.childCount > 0)
        {
            // Always take index 0: reparenting removes the child, so the loop shrinks childCount
            // until it reaches zero.
            Transform child = transform.GetChild(0);
            Vector3 childLocal = child.localPosition;
            child.SetParent(Camera.main.transform);
            // SetParent keeps world position by default, so the old local offset is reapplied
            // relative to the camera.
            child.localPosition = childLocal;
        }

        Destroy(gameObject);
    }
}
