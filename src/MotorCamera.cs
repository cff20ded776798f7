using UnityEngine;

public class MotorCamera : MonoBehaviour {
	public Transform target;		
	public float smooth = 0.3F;		
	public float distance = 5.0f;	
	public float haight = 5.0f;		
	public float Angle = 20;		
	private float yVelocity = 0.0f;
	public Transform player;
	public Transform[] cameraSwitchView;//摄影机切换点

	// lineOfSight
	public LayerMask lineOfSightMask = 0;
	private float xVelocity = 0f;
	private int Switch=0;
	private float backAngle=0f;
	void Update () {
		if (Input.GetKeyDown (KeyCode.C)) {
			// C cycles from follow mode 0 through each switch view and wraps back to 0 after the
			// last one.
			Switch++;
			if(Switch>cameraSwitchView.Length){
				Switch=0;
			}
		}
		if (Switch == 0) {
			float yAngle = Mathf.SmoothDampAngle (transform.eulerAngles.y, target.eulerAngles.y+backAngle, ref yVelocity, smooth);		
			float xAngle = Mathf.SmoothDampAngle (transform.eulerAngles.x, target.eulerAngles.x+Angle, ref xVelocity, smooth);
			Vector3 position = target.position;
			position += Quaternion.Euler (Angle, yAngle, 0) * new Vector3(0, 0, -distance);
			// The camera sits behind its own facing, haight above the target.
			Vector3 targetPosition = transform.rotation*-Vector3.forward;
			// The distance is shortened to the first hit on lineOfSightMask, so the camera stays
			// in front of geometry.
			float adjustedDistance = AdjustLineOfSight(target.position +new Vector3( 0,haight,0), targetPosition);
			transform.position = target.position+new Vector3(0,haight,0)+ targetPosition * adjustedDistance;

		} else {
			// View 1 maps to array index 0.
			transform.position=cameraSwitchView[Switch - 1].position;	
		}

	}
	private float AdjustLineOfSight (Vector3 target, Vector3 direction)
	{
		RaycastHit hit;
		
		// The ray stops at distance, and with no hit the full distance is kept.
		if (Physics.Raycast(target, direction, out hit, distance, lineOfSightMask.value))
			return hit.distance   ;
		else
			return distance;
	}
	
}
