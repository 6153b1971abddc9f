/*
 * Every frame sends this object's navmesh agent toward SetDes and turns it to face SetDes.
 */
using UnityEngine;

public class PersoneAi : MonoBehaviour {

	public Transform SetDes;

    private void Update()
    {
        gameObject.GetComponent<UnityEngine.AI.NavMeshAgent>().SetDestination(SetDes.position);
        transform.LookAt(SetDes);
    }
}
