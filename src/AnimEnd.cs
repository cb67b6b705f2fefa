using UnityEngine;

/// <summary>
/// Tells when the object's animation has reached its end.
/// </summary>
public class AnimEnd : MonoBehaviour {
    public bool end;

    /// <summary>
    /// Called by the animation event at the end of the clip.
    /// </summary>
    public void endAnim () {
        end = true;
    }
}
