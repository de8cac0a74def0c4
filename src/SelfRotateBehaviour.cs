/*
 * Spins this object about its local z axis at AnglePerSecond degrees per second while IsEnabled is
 * set. Clockwise uses a negative angle, and it also runs in edit mode.
 */
using UnityEngine;

[ExecuteInEditMode]
public class SelfRotateBehaviour : MonoBehaviour
{
	public bool Clockwise = false;
	public int AnglePerSecond = 180;

	public bool IsEnabled = true;



	void Update(){
		if (IsEnabled) {
			if (Clockwise) {
				transform.localEulerAngles += new Vector3 (0, 0, -Time.deltaTime * AnglePerSecond);
			} else {
				transform.localEulerAngles += new Vector3 (0, 0, Time.deltaTime * AnglePerSecond);
			}
		}
	}
}
