/*
 * Spins a wheel about its local x axis each frame by the speed of its parent NavMeshAgent, if
 * there is one, plus the speed of the grandparent's Rigidbody.
 */
using UnityEngine;
using UnityEngine.AI;


public class WheelsCustomRotate : MonoBehaviour {

	float speed,speed1,speed2;
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {

		if (transform.GetComponentInParent<NavMeshAgent> ()) {
			speed1 = transform.GetComponentInParent<NavMeshAgent> ().velocity.x;
			speed2 = transform.GetComponentInParent<NavMeshAgent> ().velocity.z;
			// Agent speed is |x| + |z| of the velocity, so (-2, 0, 3) turns the wheel 5 degrees a
			// frame.
			if (speed1 < 0) {
				speed1 = speed1 * -1;
			}
			if (speed2 < 0) {
				speed2 = speed2 * -1;
			}
			speed = speed1 + speed2;
			transform.Rotate (1f * speed, 0, 0);
		} 

		speed1 = transform.parent.parent.GetComponent<Rigidbody> ().velocity.z;
		speed2 = transform.parent.parent.GetComponent<Rigidbody> ().velocity.x;

		speed = speed1 + speed2;
		speed = speed * -1;
		transform.Rotate (1f * speed, 0, 0);

	}
}
