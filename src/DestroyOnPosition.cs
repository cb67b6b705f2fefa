/*
 * Fades this object's material from full alpha at 1 per second. It destroys the object once
 * target's height is more than 30 units from awakePosition, and move shifts that reference height.
 */
using UnityEngine;

public class DestroyOnPosition : MonoBehaviour {

    public Vector3 awakePosition;
    public Transform target;
    public float alpha = 1;
	// Update is called once per frame
	void Update () {
        if (Mathf.Abs(target.position.y - awakePosition.y) > 30)
        {
            Destroy(this.gameObject);
        }
        Color color = GetComponent<Renderer>().material.color;
        color.a = alpha;
        GetComponent<Renderer>().material.color = color;
        alpha -= 1 * Time.deltaTime;
    }

    public void move(float offset)
    {
        awakePosition += new Vector3(0, offset, 0);
    }
}
