/*
 * Turns this object each frame to face the on-foot player, or the player's car in car mode, found
 * by tag. It holds still while that mode's switch or start-animation objects are active.
 */
using UnityEngine;

public class lookatplayer : MonoBehaviour {

	Transform Player;


	// Update is called once per frame
	void Update () {
		
		if (!GameManager.Instance.CarMode) {
			if (!GameManager.Instance.SwitchBacktoLion.activeInHierarchy) {
				if (!GameManager.Instance.StartAnimCar.activeInHierarchy) {
					Player = GameObject.FindGameObjectWithTag ("Player")?.transform;
					if (Player) {
						transform.LookAt (Player);
					}
				}
			}
		} else {
			if (!GameManager.Instance.SwitchToCarObjects.activeInHierarchy) {
				if (!GameManager.Instance.StartAnim.activeInHierarchy) {
					Player = GameObject.FindGameObjectWithTag ("PlayerCar")?.transform;
					if (Player) {
						transform.LookAt (Player);
					}
				}
			}
		}
	}
}
