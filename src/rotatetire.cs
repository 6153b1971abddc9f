/*
 * Spins the object about its local z axis by speed degrees per frame.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.AI;

public class rotatetire : MonoBehaviour {

	public float speed = -5;


	void Update () {
		transform.Rotate (0, 0, speed);

	} 
}
