// Stand-in for Unity's navigation agent (namespace UnityEngine.AI). There is no mesh and no pathfinding:
// while enabled, the agent moves its object straight toward the destination at speed units a second,
// turned to face it.
namespace UnityEngine.AI {

	public class NavMeshAgent : Behaviour {
		public float speed = 3.5f;
		Vector3 destination, moving;
		bool going;

		public Vector3 velocity { get { return enabled ? moving : Vector3.zero; } }

		public bool SetDestination (Vector3 target) {
			destination = target;
			going = true;
			return true;
		}

		void Update () {
			if (!going) {
				return;
			}
			Vector3 p = transform.position, d = destination - p;
			float distance = d.magnitude, step = speed * Time.deltaTime;
			if (distance <= step) {
				transform.position = destination;
				moving = Vector3.zero;
				going = false;
			} else {
				transform.position = p + d * (step / distance);
				moving = d * (speed / distance);
			}
			transform.LookAt (new Vector3 (destination.x, p.y, destination.z));
		}
	}
}
