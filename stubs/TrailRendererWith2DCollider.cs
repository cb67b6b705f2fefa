// Stand-in for the community script TrailRendererWith2DCollider, written from its callers: while
// not pausing it records the points its object passes, relative to the trail object that holds
// them; it draws nothing and has no collider.
using System.Collections.Generic;
using UnityEngine;

public class TrailRendererWith2DCollider : MonoBehaviour {
    /// <summary>The object that holds the trail's points.</summary>
    public GameObject trail;
    public bool pausing;
    public List<Vector3> vertices = new List<Vector3>();

    /// <summary>Starts the trail anew when asked to.</summary>
    public void Awake(bool reset) {
        if (reset) {
            vertices.Clear();
        }
    }

    void Update() {
        if (!pausing) {
            vertices.Add(transform.position - trail.transform.position);
        }
    }

    public void moveAllVertex(float offset) {
        for (int i = 0; i < vertices.Count; i++) {
            vertices[i] += new Vector3(0, offset, 0);
        }
    }
}
