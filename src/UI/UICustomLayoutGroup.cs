/*
 * Every frame, in edit mode too, sizes this RectTransform to its descendants stacked vertically:
 * width is the widest child and height the sum of child heights, each scaled by its lossyScale.
 */
using UnityEngine;
using UnityEngine.UI;

[ExecuteInEditMode]
[RequireComponent(typeof(RectTransform))]
public class UICustomLayoutGroup : MonoBehaviour {
	
	private RectTransform target;
	
	void Awake ()
	{
		target = GetComponent<RectTransform>();
	}

	void LateUpdate()
	{
        RectTransform[] toLayout = target.GetComponentsInChildren<RectTransform>();

		Vector2 size = Vector2.zero;
		foreach (RectTransform child in toLayout)
		{
			// GetComponentsInChildren also returns the target itself, which is skipped so its own
			// size doesn't feed back into the sum.
			if (child == target) continue;
			size.x = Mathf.Max(size.x, child.rect.width * child.lossyScale.x);
			size.y += child.rect.height * child.lossyScale.y;
        }

        Debug.Log("size : " + size + ", target.sizeDelta :" + target.sizeDelta);
		target.sizeDelta = size;
        Debug.Log("size : " + size + ", target.sizeDelta :" + target.sizeDelta);
    }
	
}
