/*
 * Each frame, steers this object's NavMeshAgent toward the player and keeps a health bar image
 * filled from HealthCar. GameManager's CarMode picks whether the target is the object tagged
 * Player or the one tagged PlayerCar. Targets are looked up by tag every frame, so a switch
 * between modes takes effect at once. While isdead is true, movement and facing stop, but the
 * health bar still updates.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.AI;

public class EnemyCar : MonoBehaviour {

    public Transform Target; // Player
    public Transform LookATPlayer;
    public Transform LookATCar;
    public float HealthCar;
    public Image HealthBar;
    public Transform HealthBarPos;
    public GameObject DeathEffects;
    public bool isdead;
    public bool once;

    // Use this for initialization
    void Start()
    {
        isdead = false;
        once = false;
        if (!GameManager.Instance.CarMode)
        {
            Target = GameObject.FindGameObjectWithTag("Player").transform;
           
        }
        else
        {
            Target = GameObject.FindGameObjectWithTag("PlayerCar").transform;
        }
        // Unity clamps fillAmount to 0–1, so HealthCar works as a fraction: 0.5 fills half the
        // bar.
        HealthBar.fillAmount = HealthCar;

    }

    // Update is called once per frame
    void Update()
    {
        HealthBar.fillAmount = HealthCar;
        if (!isdead)
        {
            if (!GameManager.Instance.CarMode)
            {
                 Target = GameObject.FindGameObjectWithTag("Player").transform;
                LookATPlayer = GameObject.FindGameObjectWithTag("LookATPlayer").transform;
                gameObject.GetComponent<NavMeshAgent>().SetDestination(Target.position); // for all the while moving 
                if (gameObject.GetComponent<NavMeshAgent>().speed == 0)
                {
                    transform.LookAt(Target.position);
                    Debug.LogError(gameObject.GetComponent<NavMeshAgent>().speed);

                }
                // A zero velocity means the agent has stopped, for example on reaching the player,
                // so it turns to face the LookATPlayer point instead.
                if(gameObject.GetComponent<NavMeshAgent>().velocity == Vector3.zero)
                {
                    transform.LookAt(LookATPlayer);
                }
            }
            else if(GameManager.Instance.CarMode)
            {
                LookATCar = GameObject.FindGameObjectWithTag("LookATCar").transform;
                Target = GameObject.FindGameObjectWithTag("PlayerCar").transform;
                gameObject.GetComponent<NavMeshAgent>().SetDestination(Target.position); // for all the while moving 
                if (gameObject.GetComponent<NavMeshAgent>().speed == 0)
                {
                    transform.LookAt(Target.position);
                    Debug.LogError(gameObject.GetComponent<NavMeshAgent>().speed);

                }
                if (gameObject.GetComponent<NavMeshAgent>().velocity == Vector3.zero)
                {
                    // The same stop-facing rule applies to the car's LookATCar point.
                    transform.LookAt(LookATCar);
                }
            }
           
        }
    }
}
