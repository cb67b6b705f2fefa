/*
 * Moves this camera smoothly, over about 0.1 s, toward the Player-tagged object's height plus
 * offset, keeping x at 0 and its own z.
 */
using UnityEngine;

public class CamaraFollow : MonoBehaviour {

    public GameObject target;
    public float offset;

    private Vector3 velocity;

    public void Start()
    {
        SetPlayer();
    }

    /// <summary>
    /// Looks the target up again by tag; Update does nothing while it is null.
    /// </summary>
    public void SetPlayer()
    {
        target = GameObject.FindGameObjectWithTag("Player");
    }

    void Update()
    {
        if (target != null)
        {
            Vector3 posNoZ = target.transform.position;
            posNoZ.z = transform.position.z;
            posNoZ.x = 0;
            posNoZ.y += offset;
            transform.position = Vector3.SmoothDamp(transform.position, posNoZ, ref velocity, 0.1f);
        }
    }
}
