/*
 * When enabled, moves children 1 and 2 onto child 0, hides child 0 and shows child 1, then five
 * seconds later swaps child 1 for child 2.
 */
using UnityEngine;

public class EnemyConversion : MonoBehaviour {
	

	void Start () {
		this.transform.GetChild (1).position = this.transform.GetChild (0).position;

		this.transform.GetChild (2).position = this.transform.GetChild (1).position;

		this.transform.GetChild (0).gameObject.SetActive (false);
		this.transform.GetChild (1).gameObject.SetActive (true);
		Invoke ("FinishEnemyConvert" , 5f);
	}
	
	void FinishEnemyConvert()
	{
		this.transform.GetChild (1).gameObject.SetActive (false);
		this.transform.GetChild (2).gameObject.SetActive (true);
	}
}
