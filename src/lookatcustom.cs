using UnityEngine;

/// <summary>
/// Instance holds the last lookatcustom to run Awake.
/// </summary>
public class lookatcustom : MonoBehaviour {

	public static lookatcustom Instance;

	public Transform Target;

	void Awake(){

		Instance = this;

	}

	void FixedUpdate () {
		// Faces Target in physics steps rather than render frames.
		this.transform.LookAt (this.Target);
		
	}
}
