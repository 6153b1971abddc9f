using UnityEngine;

/// <summary>
/// Instance holds the last lookatcustom enabled: the shooter of the gun that starts shooting.
/// </summary>
public class lookatcustom : MonoBehaviour {

	public static lookatcustom Instance;

	public Transform Target;

	void OnEnable(){

		Instance = this;

	}

	void FixedUpdate () {
		// Faces Target in physics steps rather than render frames.
		this.transform.LookAt (this.Target);
		
	}
}
