/*
 * Drives a NavMeshAgent in one of two ways, chosen by the object's name. The object named "Thula"
 * chases the object tagged "Player" on levels 7 and 9. Once the player is 300 units away, it
 * raises "UnlockedLevels" to the next level. Any other object walks through the children of Path,
 * in child order, as waypoints.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.AI;

public class Traffic : MonoBehaviour {
	public GameObject Path;
	public bool LoopPath = true;
	public NavMeshAgent Vehicle;
	int speed = 10;
	[HideInInspector]
	public Transform[] waypoints;

	public Transform Player;

	public int current;
	float temp=0f;

	float chasetime = 0;
	bool once = false;


	void Awake() {

		if (gameObject.name == "Thula") {
			Player = GameObject.FindGameObjectWithTag ("Player").transform;
		} else {

			waypoints = new Transform[Path.transform.childCount];

			for (int i = 0; i < Path.transform.childCount; i++) {

				waypoints [i] = Path.transform.GetChild (i);

			}

		}

		once = false;

	}

	void Update() {


		if (gameObject.name == "Thula") {
			if (PlayerPrefs.GetInt ("UserLevel") == 7) {
				
				Player = GameObject.FindGameObjectWithTag ("Player").transform;

				float dist = Vector3.Distance (Vehicle.transform.position, Player.position);

				Vehicle.SetDestination (Player.position);

				// chasetime counts seconds of chasing and goes back to 0 whenever the player gets
				// 300 units away.
				chasetime = chasetime + 1f*Time.deltaTime;


				if (dist >= 300) {

					if (PlayerPrefs.GetInt ("UnlockedLevels") < 8) {
						PlayerPrefs.SetInt ("UnlockedLevels", 8);
					}

					// once keeps the invoke from being queued again every frame.
					if (!once) {
						Invoke ("MissionCompleteNow", 3f);
						once = true;
					}
					chasetime = 0;
				}


			} else if (PlayerPrefs.GetInt ("UserLevel") == 9) {
				
				Player = GameObject.FindGameObjectWithTag ("Player").transform;

				float dist = Vector3.Distance (Vehicle.transform.position, Player.position);

				Vehicle.SetDestination (Player.position);

				chasetime = chasetime + 1f*Time.deltaTime;


				if (dist >= 300f) {

					if (PlayerPrefs.GetInt ("UnlockedLevels") < 10) {
						PlayerPrefs.SetInt ("UnlockedLevels", 10);
					}

					chasetime = 0;
				}

			}
		}else { 

			// Wraps an index that has already run past the last waypoint back to the first.
			if (current == waypoints.Length) {
				
				current = 0;
			}

			float dist = Vector3.Distance (Vehicle.transform.position, waypoints [current].position);

			// A waypoint counts as reached within 3 units, and then the index moves on. On the
			// last waypoint, the index returns to 0 if LoopPath is set; otherwise it stays there
			// and the agent stops at the end.
			if (dist > 3f) {

				if (Vehicle) {
					
					Vehicle.SetDestination (waypoints [current].position);

				}

			} else {
				if (current != waypoints.Length -1) {
					current = current + 1;
				} else {
					if (LoopPath) {
						current = 0;
						Vehicle.SetDestination (waypoints [current].position);
					}
				}
			}

		}

	}

	void OnCollisionStay(Collision other) {

		if (PlayerPrefs.GetInt ("UserLevel") == 7) {
			if ((chasetime >= 10f) && (other.gameObject.tag == "Player")) {
			}

		} else if(PlayerPrefs.GetInt ("UserLevel") == 9) {

		}

	}


}
