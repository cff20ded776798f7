/*
 * Keeps the camera behind the target, raised by haight, and moves it closer when scenery blocks
 * the view. The C key cycles between this follow mode and fixed camera points.
 */
using UnityEngine;

public class MotorCamera : MonoBehaviour {
	public Transform target;		
	public float smooth = 0.3F;		
	public float distance = 5.0f;	
	public float haight = 5.0f;		
	public float Angle = 20;		
	public Transform player;
	public Transform[] cameraSwitchView;//摄影机切换点

	// lineOfSight
	public LayerMask lineOfSightMask = 0;
	private int view=0;
	void Update () {
		if (Input.GetKeyDown (KeyCode.C)) {
			view++;
			// view runs from 0 to Length: 0 means follow mode, and n uses cameraSwitchView[n-1].
			// With two points the cycle is 0, 1, 2, 0.
			if(view>cameraSwitchView.Length){
				view=0;
			}
		}
		if (view == 0) {
			// The camera's own facing is reversed to get "behind"; this script never changes the
			// rotation.
			Vector3 direction = transform.rotation*-Vector3.forward;
			float adjustedDistance = AdjustLineOfSight(target.position +new Vector3( 0,haight,0), direction);
			transform.position = target.position+new Vector3(0,haight,0)+ direction * adjustedDistance;

		} else {
			transform.position=cameraSwitchView[view - 1].position;	
		}

	}
	private float AdjustLineOfSight (Vector3 origin, Vector3 direction)
	{
		RaycastHit hit;
		
		// The ray goes backwards from the raised target point. A hit on a lineOfSightMask layer
		// within distance pulls the camera in to the hit.
		if (Physics.Raycast(origin, direction, out hit, distance, lineOfSightMask.value))
			return hit.distance   ;
		else
			return distance;
	}
	
}
