using UnityEngine;

/// <summary>
/// Puts the browsed character's three materials on slots 0-2 every frame, so the renderer needs at
/// least three material slots and Colornew nine entries.
/// </summary>
public class SwitchColor : MonoBehaviour {

	public Material[] Colornew;

	public Renderer renderer;
	int indextemp;


	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {

		if (PlayerPrefs.GetInt ("Player") == 1) {
			// sharedMaterials gives a copy of the array, so it has to be edited and assigned back for
			// the change to show; reading materials would clone the materials every frame.
			Material[] tempmat = renderer.sharedMaterials;
			tempmat [0] = Colornew[0];
			tempmat [1] = Colornew[1];
			tempmat [2] = Colornew[2];
			renderer.materials = tempmat;

		} else if (PlayerPrefs.GetInt ("Player") == 2) {
			Material[] tempmat = renderer.sharedMaterials;
			tempmat [0] = Colornew[3];
			tempmat [1] = Colornew[4];
			tempmat [2] = Colornew[5];
			renderer.materials = tempmat;
		} else if (PlayerPrefs.GetInt ("Player") == 3) {
			Material[] tempmat = renderer.sharedMaterials;
			tempmat [0] = Colornew[6];
			tempmat [1] = Colornew[7];
			tempmat [2] = Colornew[8];
			renderer.materials = tempmat;
		}
	}
}
