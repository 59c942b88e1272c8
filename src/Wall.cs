using UnityEngine;

/// <summary>
/// Empty marker component on the child of a wall piece that carries its trigger collider.
/// </summary>
public class Wall : MonoBehaviour {
}
