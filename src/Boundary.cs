/*
 * Gives the object a box collider sized to its UIWidget's width and height, 5 units deep.
 */
using UnityEngine;

public class Boundary : MonoBehaviour
{
	// Use this for initialization
	void Start()
	{
		UIWidget ui = gameObject.GetComponent<UIWidget>();

		float width = ui.width;
		float height = ui.height;

		BoxCollider bc = gameObject.AddComponent<BoxCollider>();
		bc.size = new Vector3(width, height, 5f);
	}
}
