/*
 * Aims and fires the player's gun at enemies that stay inside this object's trigger. Each physics
 * step it drains their health by a fixed amount, and it runs the death sequence for enemy cars.
 * OnTriggerStay feeds StartShooting and StopShooting. These share the once flag, so the gun object
 * is switched on a single time per engagement, and the destroyed flag, so a dead car is handled
 * only once. Update keeps on-screen target markers over the laser points, choosing the set by
 * GameManager's CarMode, and OnTriggerExit puts the gun back at ResetPoint.
 */
using UnityEngine;
using UnityEngine.UI;


public class PlayerGunManager : MonoBehaviour
{

    public static bool shootingplayer;
    public static bool shootingenemy;

    public GameObject GunShooter;
    Transform Target;
    Transform temp2;
    public GameObject Effects;
    public GameObject TempEnemy;
    public Image[] TargetImage;

    public Transform[] LazerPTransform;
    public Transform ResetPoint;

    public GameObject InstructionPanel;

    bool once;
    bool destroyed;


    void Start()
    {
        shootingenemy = false;
        shootingplayer = false;
        once = false;
        destroyed = false;
    }

    void Update()
    {
        // charactermode
        // get enemy target location according to screen and then put target bar
        if (GameManager.Instance.CarMode == false)
        {
            // Unity's object test is false for destroyed transforms, so a marker stops following
            // once its laser point is gone.
            if (LazerPTransform[0])
            {
                TargetImage[0].transform.position = Camera.main.WorldToScreenPoint(LazerPTransform[0].position);
            }
        }
        // carmode
        else
        {
            if (LazerPTransform[1] && LazerPTransform[2] && GameManager.Instance.CarCanvas.activeInHierarchy)
            {
                TargetImage[1].transform.position = Camera.main.WorldToScreenPoint(LazerPTransform[1].position);
                TargetImage[2].transform.position = Camera.main.WorldToScreenPoint(LazerPTransform[2].position);
            }
        }
    }

    void OnTriggerStay(Collider Other)
    {
        // OnTriggerStay runs every physics step for each overlapping collider, so the 0.005 drains
        // below repeat for as long as contact lasts.
        if (Other.gameObject.tag == "Enemy")
        {
            if (Other.gameObject.GetComponent<EnemyController>())
            {
                // The bar shows the health from before this step's drain.
                Other.gameObject.GetComponent<EnemyController>().HealthBar.fillAmount = Other.gameObject.GetComponent<EnemyController>().Health;
                Other.gameObject.GetComponent<EnemyController>().Detected = true;
                if ((Other.gameObject.GetComponent<EnemyController>().HealthBar.fillAmount) != 0.0f)
                {
                    Other.gameObject.GetComponent<EnemyController>().PlayerLock = true;
                    if (Other.gameObject.GetComponent<EnemyController>().anim)
                        Other.gameObject.GetComponent<EnemyController>().anim.SetBool("Hit", true);
                    Target = Other.transform.GetChild(2);
                    // Starting from Health 1.0, about 200 overlapping steps bring it down to 0.
                    if (Other.gameObject.GetComponent<EnemyController>().Health > 0)
                    {
                        Other.gameObject.GetComponent<EnemyController>().Health -= 0.005f;
                        StartShooting();
                        // With no arguments this cancels every pending Invoke on this component, a
                        // scheduled DestroyTempEnemy included.
                        CancelInvoke();
                    }

                    // Hides the first MeshRenderer found on the enemy or its children.
                    Other.gameObject.GetComponentInChildren<MeshRenderer>().enabled = false;

                }
            }

        }
        else if (Other.gameObject.tag == "EnemyCar")
        {
            once = false;

            Other.gameObject.GetComponent<EnemyCar>().HealthBar.fillAmount = Other.gameObject.GetComponent<EnemyCar>().HealthCar;
            if (GameManager.Instance.CarMode)
            {
                // The car is pointed at the player's car or at the player on foot, following
                // CarMode.
                Other.gameObject.GetComponent<EnemyCar>().Target = GameObject.FindGameObjectWithTag("PlayerCar").transform;
            }
            else
            {
                Other.gameObject.GetComponent<EnemyCar>().Target = GameObject.FindGameObjectWithTag("Player").transform;
            }
            if (Other.gameObject.GetComponent<EnemyCar>().HealthCar > 0)
            {
                Other.gameObject.GetComponent<EnemyCar>().HealthCar -= 0.005f;
                StartShooting();
            }
            else
            {
                // destroyed limits the death sequence to one run while the dead car stays in the
                // trigger; StartShooting clears it the next time it switches the gun on.
                if (!destroyed)
                {
                    TempEnemy = Other.gameObject;

                    Effects = TempEnemy.GetComponent<EnemyCar>().DeathEffects;

                    StopShooting();

                    TempEnemy.GetComponent<UnityEngine.AI.NavMeshAgent>().enabled = false;
                    TempEnemy.GetComponent<EnemyCar>().enabled = false;
                    if(TempEnemy.transform.GetComponentInChildren<EnemyGunManager>())
                    TempEnemy.transform.GetComponentInChildren<EnemyGunManager>().gameObject.SetActive(false);

                    Effects.transform.GetChild(0).gameObject.SetActive(true);

                    TempEnemy.GetComponent<AudioSource>().enabled = true;
                    // After 1.8 seconds the car's parent object is destroyed and the kill is
                    // counted.
                    Invoke("DestroyTempEnemy", 1.8f);
                     
                    destroyed = true;

                }
            }

            Target = Other.transform;
        }
        else if (Other.gameObject.tag == "Environment")
        {
            StopShooting();
        }

    }

    void DestroyTempEnemy()
    {
			if (TempEnemy.transform.parent.gameObject) {
            Destroy(TempEnemy.transform.parent.gameObject);
            GameManager.Instance.killedcount += 1;

        }
    }

    void StartShooting()
    {
        if (GunShooter)
        {
            // once stays true from the first call until StopShooting, so the gun is enabled and
            // aimed only once per engagement.
            if (!once)
            {
                GunShooter.SetActive(true);
                lookatcustom.Instance.Target = Target;
                once = true;
                destroyed = false;
            }

        }
    }

    public void StopShooting()
    {
        if (GunShooter)
        {
            GunShooter.SetActive(false);

            once = false;
        }
    }

    void OnTriggerExit(Collider Other)
    {
        // Exit handling for enemies applies only when this object is tagged PlayerGun; any other
        // holder reacts only to EnemyTargets.
        if (gameObject.tag == "PlayerGun")
        {


            if (Other.gameObject.tag == "Enemy")
            {
                if (Other.gameObject.GetComponent<EnemyController>() && Other.gameObject.GetComponent<EnemyController>().anim)
                    Other.gameObject.GetComponent<EnemyController>().anim.SetBool("Hit", false);
                StopShooting();
                once = false;
                GunShooter.transform.position = ResetPoint.position;
                GunShooter.transform.rotation = Quaternion.Euler(ResetPoint.eulerAngles.x, ResetPoint.eulerAngles.y, ResetPoint.eulerAngles.z);
            }
            else if (Other.gameObject.tag == "EnemyCar")
            {

                StopShooting();
                once = false;
                GunShooter.transform.position = ResetPoint.position;
                GunShooter.transform.rotation = Quaternion.Euler(ResetPoint.eulerAngles.x, ResetPoint.eulerAngles.y, ResetPoint.eulerAngles.z);

            }


        }
        else
        if (Other.gameObject.tag == "EnemyTargets")
        {
            // Hides this object's own renderer and stops its animator before the gun is reset.
            gameObject.GetComponent<MeshRenderer>().enabled = false;
            gameObject.GetComponent<Animator>().enabled = false;
            GunShooter.transform.position = ResetPoint.position;
            GunShooter.transform.rotation = Quaternion.Euler(ResetPoint.eulerAngles.x, ResetPoint.eulerAngles.y, ResetPoint.eulerAngles.z);

        }


    }
}
