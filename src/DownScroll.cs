/*
 * Gives this object the inverse of its parent's scale so it keeps unit size, copies a zero scale
 * as is, and while the parent is stretched above 1 in y moves the grandparent up by one unit per
 * second.
 */
using UnityEngine;

public class DownScroll : MonoBehaviour {
	
	Transform parent;
	Transform avatar;
	Transform selfTransform;
	
	void Awake () {
		selfTransform = transform;
		parent = selfTransform.parent;
		avatar = parent.parent;
	}
	
	void Update () {
		if (parent.localScale != Vector3.one) {
			if (parent.localScale.y != 0) {
				var s = parent.localScale;
				if (s.y <= 0.2f) {
					//	Cancel
				} else if (s.y > 1f) {
					avatar.localPosition += new Vector3 (0f, Time.deltaTime, 0f);
				}
				selfTransform.localScale = new Vector3 (1f / s.x, 1f / s.y, 1f / s.z);
			} else {
				selfTransform.localScale = parent.localScale;
			}
		} else if (selfTransform.localScale != Vector3.one) {
			selfTransform.localScale = Vector3.one;
		}
	}
}
