/*
 * Swings a weight around this transform like a pendulum, then rotates each listed transform to
 * point at the weight. Each LateUpdate steps the weight with carried motion and gravity. It keeps
 * the weight at or below this object's height and puts it back at the distance measured in Awake.
 * The component disables itself when no transforms array is set.
 */
using UnityEngine;

public class transformAnimation : MonoBehaviour {
	[SerializeField] Transform[] transforms;
	[SerializeField] Transform weight;
	Transform t;
	Vector3 old;
	float dist;
	
	static Quaternion convertTo2d = Quaternion.Euler(270f, 0f, 0f);
	
	void Awake() {
		if(transforms == null) {
			enabled = false;
			return;
		}
		t = transform;
		dist = Vector3.Distance(t.position, weight.position);
		old = weight.position;
	}
	
	void UpdatePhysics() {
		float time = Time.deltaTime;
		Vector3 newWeightPos = weight.position;
		Vector3 temp = newWeightPos;
		// Adds the motion carried from the previous frame, then subtracts 9.8 times the frame time
		// from y.
		newWeightPos += newWeightPos - old;
		newWeightPos.y -= 9.8f * time;
		
		Vector3 sheepPos = t.position;
		newWeightPos.y = Mathf.Min(newWeightPos.y, sheepPos.y);
		// Projects the weight back onto a circle of radius dist around this transform, which keeps
		// the arm length fixed.
		newWeightPos = sheepPos + (newWeightPos - sheepPos).normalized * dist;
		
		// Stores old so that next frame carries (1 - dt) of this step. For example, at dt = 0.02,
		// 98% of the displacement is carried, which slowly damps the swing.
		old = temp + (newWeightPos - temp) * time;
		weight.position = newWeightPos;
	}
	
	void LateUpdate () {
        UpdatePhysics();
		// Points the forward axis at the weight with world forward as up, then applies the fixed
		// 270 degree X rotation. All listed transforms receive the same local rotation.
		Quaternion newRotation = Quaternion.LookRotation(weight.position - transform.position, Vector3.forward) * convertTo2d;
        foreach(Transform target in transforms) {
            target.localRotation = newRotation;
        }
	}
}
