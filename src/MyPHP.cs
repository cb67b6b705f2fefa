using UnityEngine;

/// <summary>
/// Access to the database; the Manager keeps it.
/// </summary>
public class MyPHP : MonoBehaviour {
}
