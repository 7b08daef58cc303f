/*
 * Records its parent and sibling index in Awake, so resetToOriginalPosition can reattach the slice
 * there, in order, at local zero.
 */
using UnityEngine;

public class DroppingObstacleSlice : MonoBehaviour
{
	Transform parentTransform;
	int originalSiblingIndexOnParent;

	void Awake()
	{
		originalSiblingIndexOnParent = transform.GetSiblingIndex();
		parentTransform = transform.parent;
	}

	public void resetToOriginalPosition()
	{
		transform.parent = parentTransform;
		transform.SetSiblingIndex(originalSiblingIndexOnParent);
		transform.localPosition = Vector3.zero;
	}

}
