/*
 * Keeps a shadow at a fixed offset. Every LateUpdate, after Update code has rotated things, it
 * counter-rotates the (10,-10) offset by its own rotation so the offset does not spin with it,
 * then scales the offset by parentTransform's local scale.
 */
using UnityEngine;

public class ObjectShadow : MonoBehaviour {

	public Transform parentTransform;

	void LateUpdate()
	{
		Quaternion quat = transform.rotation;
		quat = Quaternion.Inverse (quat);

		// For example, at a 90 degree z rotation the inverse turns (10,-10) into (-10,-10).
		Vector3 position = quat * (new Vector3 (10, -10, 0));

		Vector3 scale = parentTransform.localScale;

		position.x *= scale.x;
		position.y *= scale.y;

		transform.localPosition = position;
	}
}
