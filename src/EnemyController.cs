/*
 * Drives one enemy every frame while it is alive. It picks a target transform by tag, walks toward
 * it on the NavMesh while farther than 22 units, then stops and raises TargetShoot, which the gun
 * component under the enemy reads. Health is written into a fill image and checked each frame: a
 * switchable enemy enables EnemyConversion on its parent below 0.2, and any other enemy dies at
 * zero or below. Dying may first activate scene objects chosen by the saved UserLevel and the
 * parent's name, then counts the kill in GameManager and destroys the object after five seconds.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.AI;

public class EnemyController : MonoBehaviour {
	
	private Rigidbody rgdbody;
	public Animator anim;
	private bool running;
	/// <summary>
	/// Flipped by ShootTrigger; it decides whether Gun is shown or hidden.
	/// </summary>
	private bool gunenable;
	public GameObject Gun;
	private int WalkSpeed = 3;
	public bool isdead;
	public Transform TargetObject;
	public Transform HitPosition;
	public Transform HealthBarPos;

	public bool PlayerLock;
	/// <summary>
	/// Written by Movement every frame a target exists and read by EnemyGunManager to decide
	/// whether the gun effect shows and does damage.
	/// </summary>
	public bool TargetShoot;
	/// <summary>
	/// Used directly as an image fill and compared with 0.2 and 0, so it is effectively on a 0 to 1
	/// scale.
	/// </summary>
	public float Health;
	public GameObject HitEffect;
	public GameObject DeathEffect;

	public Image HealthBar;

	public bool SwitchAble;
	/// <summary>
	/// Set from outside after Start, which clears it; while true the enemy retargets every frame
	/// and turns to face its target when close.
	/// </summary>
	public bool Detected;
	public GameObject DeathSound;

	public bool AfterDeathActions;
	/// <summary>
	/// Indexed by fixed slots in CheckForDeath, so the array needs as many entries as the highest
	/// slot used for this level and parent name; level 2 "Tiger2" in car mode reaches slot 4 and so
	/// needs five.
	/// </summary>
	public GameObject[] AfterDeathObjects;

    public bool FollowPlayer;


    private void Awake () {
		

	}
	/// <summary>
	/// Overwrites any Inspector values of these flags, so an enemy always starts undetected, not
	/// dead and not shooting.
	/// </summary>
	void Start () {
		anim = this.gameObject.GetComponent<Animator> ();
		rgdbody = this.gameObject.GetComponent<Rigidbody> ();
		running = false;
		isdead = false;
		gunenable = false;
		PlayerLock = false;
		TargetShoot = false;
		Detected = false;
	}
	
	/// <summary>
	/// Once isdead is set, none of these run again, so chasing, health checks and the health bar
	/// all freeze for the five seconds before destruction.
	/// </summary>
	void Update () {

		if(!isdead)
        {
			Movement();
			CheckForDeath ();
			PositionHealthBar ();
		}
		
	}

	void PositionHealthBar()
    {
		// Image.fillAmount is clamped to 0..1, so a Health above 1 shows a full bar and a negative
		// one shows an empty bar.
		HealthBar.fillAmount = Health;

	}

	/// <summary>
	/// Target choice runs before distance handling. FollowPlayer is checked second, so when both
	/// flags are set its choice wins. Each FindGameObjectWithTag call needs an active object with
	/// that tag, or reading .transform fails.
	/// </summary>
	void Movement()
	{
        #region Detection

        if (Detected)
        {

            if (!GameManager.Instance.CarMode)
            {

                TargetObject = GameObject.FindGameObjectWithTag("Player").transform;
            }
            else
            {
                // In car mode a detected enemy retargets only while SwitchToCarObjects is
                // inactive; otherwise it keeps whatever target it had.
                if (!GameManager.Instance.SwitchToCarObjects.activeInHierarchy)
                {
                    TargetObject = GameObject.FindGameObjectWithTag("PlayerCar").transform;
                }

            }
        }
        #endregion

        #region FollowPlayer

        if (FollowPlayer)
        {

            if (!GameManager.Instance.CarMode)
            {

                TargetObject = GameObject.FindGameObjectWithTag("Player").transform;
            }
            else
            {
                TargetObject = GameObject.FindGameObjectWithTag("PlayerCar").transform;
            }

        }
        #endregion


        // With no target, nothing here runs and the animator and agent keep their last state.
        if (TargetObject)
        {
			

            float distance = Vector3.Distance(this.gameObject.transform.position, TargetObject.position);
            // The two branches split on exactly 22, so only one runs per frame. For example, 30
            // units means chase and 22 units means stop and shoot.
            if (distance > 22)
            {
                // While the Hit bool is set, which DoHit holds for half a second, the agent is
                // switched off and the enemy walks in place instead of running toward the target.
                if (!anim.GetBool("Hit"))
                {
                    anim.SetBool("Walk", true);
                    anim.SetBool("Run", true);
                    anim.SetFloat("Speed", 1);
                    this.gameObject.GetComponent<NavMeshAgent>().enabled = true;

                    // The destination is refreshed every frame, so the agent follows a moving
                    // target.
                    this.gameObject.GetComponent<NavMeshAgent>().SetDestination(TargetObject.position);
                    TargetShoot = false;
                }
                else
                {

                    anim.SetBool("Walk", true);
                    anim.SetBool("Run", false);
                    this.gameObject.GetComponent<NavMeshAgent>().enabled = false;
                }

            }

            if (distance <= 22)
            {


                anim.SetBool("Walk", false);
                anim.SetBool("Run", false);
                TargetShoot = true;

                // Disabling the agent stops its movement, so the enemy holds its position while
                // shooting.
                this.gameObject.GetComponent<NavMeshAgent>().enabled = false;
                // Only detected enemies rotate toward the target; an enemy with only FollowPlayer
                // set stops without turning.
                if (Detected)
                {
                    this.transform.LookAt(TargetObject);
                }
			}
		}
	}

    
    /// <summary>
    /// Each call flips running and mirrors it into the Run bool. Movement rewrites Run every frame
    /// a target is set, so this value lasts only until then.
    /// </summary>
    public void RunTrigger()
    {
		if (!isdead) {
			running = !running;

			if (running) {
				anim.SetBool ("Run", true);
			} else {
				anim.SetBool ("Run", false);
			}
		}
    }

    #region HealthBehaviour
    public void CheckForDeath()
    {

        // A switchable enemy never becomes dead here. Enabling EnemyConversion again each frame
        // does not repeat its work, because Unity calls Start only once.
        if (SwitchAble)
        {
            if (Health < 0.2f)
            {
                this.gameObject.GetComponentInParent<EnemyConversion>().enabled = true;
            }
        }
        else
        {
            // Exactly zero counts as dead.
            if (Health <= 0)
            {
                // isdead is set first so Update stops calling this method; Die is therefore
                // reached once through this path.
                isdead = true;
                Detected = false;
                if (AfterDeathActions)
                {

                    // PlayerPrefs.GetInt returns 0 when the key is missing. Levels other than 2 to
                    // 6, or parent names not listed for a level, activate nothing and go straight
                    // to Die. This path needs the enemy to have a parent transform.
                    if (PlayerPrefs.GetInt("UserLevel") == 2)
                    {

                        // In level 2, "Tiger1" hides slot 0 and shows slots 1 to 3.
                        if (this.transform.parent.name == "Tiger1")
                        {
                            AfterDeathObjects[0].SetActive(false);
                            AfterDeathObjects[1].SetActive(true);
                            AfterDeathObjects[2].SetActive(true);
                            AfterDeathObjects[3].SetActive(true);
                        }


                        if (this.transform.parent.name == "Tiger2")
                        {
                            if (!GameManager.Instance.CarMode)
                            {
                                // Refills the player's health image. TargetObject must still be
                                // set and carry a TransformerController; the car branch refills
                                // CarHealth instead.
                                TargetObject.gameObject.GetComponent<TransformerController>().PlayerHealth.fillAmount = 1f;
                                AfterDeathObjects[0].SetActive(true);

                                AfterDeathObjects[2].SetActive(true);
                                AfterDeathObjects[3].SetActive(true);
                            }
                            else
                            {
                                TargetObject.gameObject.GetComponent<TransformerController>().CarHealth.fillAmount = 1f;

                                AfterDeathObjects[1].SetActive(true);
                                AfterDeathObjects[2].SetActive(true);
                                AfterDeathObjects[3].SetActive(true);
                                AfterDeathObjects[4].SetActive(true);
                            }

                        }
                    }
                    else if (PlayerPrefs.GetInt("UserLevel") == 3)
                    {
                        if (this.transform.parent.name == "Tiger1")
                        {
                            AfterDeathObjects[0].SetActive(true);
                        }

                        if (this.transform.parent.name == "Tiger2")
                        {
                            if (!GameManager.Instance.CarMode)
                            {
                                TargetObject.gameObject.GetComponent<TransformerController>().PlayerHealth.fillAmount = 1f;
                                AfterDeathObjects[0].SetActive(true);
                                AfterDeathObjects[1].SetActive(true);
                                AfterDeathObjects[2].SetActive(true);
                                AfterDeathObjects[3].SetActive(true);
                            }
                            else
                            {
                                TargetObject.gameObject.GetComponent<TransformerController>().CarHealth.fillAmount = 1f;
                                AfterDeathObjects[0].SetActive(true);
                                AfterDeathObjects[1].SetActive(true);
                                AfterDeathObjects[2].SetActive(true);
                                AfterDeathObjects[3].SetActive(true);
                            }

                        }
                    }
                    else if (PlayerPrefs.GetInt("UserLevel") == 4)
                    {
                        if (this.transform.parent.name == "Tiger4")
                        {
                            if (!GameManager.Instance.CarMode)
                            {
                                TargetObject.gameObject.GetComponent<TransformerController>().PlayerHealth.fillAmount = 1f;
                                AfterDeathObjects[0].SetActive(true);
                                AfterDeathObjects[1].SetActive(true);
                                AfterDeathObjects[2].SetActive(true);
                            }
                            else
                            {
                                TargetObject.gameObject.GetComponent<TransformerController>().CarHealth.fillAmount = 1f;

                                AfterDeathObjects[1].SetActive(true);
                                AfterDeathObjects[0].SetActive(true);
                                AfterDeathObjects[2].SetActive(true);

                            }

                        }
                    }
                    else if (PlayerPrefs.GetInt("UserLevel") == 5)
                    {
                        if (this.transform.parent.name == "Tiger5")
                        {
                            if (!GameManager.Instance.CarMode)
                            {
                                TargetObject.gameObject.GetComponent<TransformerController>().PlayerHealth.fillAmount = 1f;
                                AfterDeathObjects[0].SetActive(true);
                                AfterDeathObjects[1].SetActive(true);
                                AfterDeathObjects[2].SetActive(true);
                                AfterDeathObjects[3].SetActive(true);
                            }
                            else
                            {
                                TargetObject.gameObject.GetComponent<TransformerController>().CarHealth.fillAmount = 1f;
                                AfterDeathObjects[1].SetActive(true);
                                AfterDeathObjects[0].SetActive(true);
                                AfterDeathObjects[3].SetActive(true);
                                AfterDeathObjects[2].SetActive(true);
                            }

                        }
                    }
                    else if (PlayerPrefs.GetInt("UserLevel") == 6)
                    {
                        if (this.transform.parent.name == "Tiger7")
                        {

                            if (!GameManager.Instance.CarMode)
                            {
                                TargetObject.gameObject.GetComponent<TransformerController>().PlayerHealth.fillAmount = 1f;
                                AfterDeathObjects[0].SetActive(true);
                                AfterDeathObjects[1].SetActive(true);
                            }
                            else
                            {
                                TargetObject.gameObject.GetComponent<TransformerController>().CarHealth.fillAmount = 1f;
                                AfterDeathObjects[1].SetActive(true);
                                AfterDeathObjects[0].SetActive(true);
                            }

                        }
                    }
                   

                    // Both branches end in Die, so the after-death objects are switched before the
                    // death effects and kill count.
                    Die();
                }
                else
                {
                    Die();
                }

            }

        }
    }
    #endregion

    #region EnemyAnimations
    public void DoJump()
    {
		if (!isdead) {
			// The Jump bool is cleared 0.5 seconds later by SetToIdle; repeated calls each
			// schedule their own reset.
			anim.SetBool ("Jump", true);
			Invoke ("SetToIdle", 0.5f);

		}
    }
    void SetToIdle()
    {
		anim.SetBool ("Jump", false);
	}

	public void DoAttack()
	{
		if (!isdead) {
			anim.SetBool ("Attack", true);
			Invoke ("ResetToIdle", 0.5f);

		}
	}

	public void DoHit()
	{
		if (!isdead) {
			// Holding Hit for 0.5 seconds pauses chasing in Movement; ToIdle clears it.
			anim.SetBool ("Hit", true);
			Invoke ("ToIdle", 0.5f);

		}
	}

	void ResetToIdle()
	{
		anim.SetBool ("Attack", false);
	}

	void ToIdle()
	{
		anim.SetBool ("Hit", false);
	}
	#endregion

	/// <summary>
	/// It has no dead check of its own, so every call adds to killedcount; the object keeps the tag
	/// "Dead" until Destroy removes it five seconds later.
	/// </summary>
	public void Die()
	{
		anim.SetBool ("Dead", true);
		isdead = true;
		DeathSound.SetActive (true);
        #region MakeThingsFalse
        // FindGameObjectWithTag returns only one active object, so each death deactivates at most
        // one object per tag, and an object already hidden is no longer found.
        if (GameObject.FindGameObjectWithTag ("GunDeactivation"))
        {
            GameObject.FindGameObjectWithTag ("GunDeactivation").SetActive (false);
		}
        if (GameObject.FindGameObjectWithTag("GunDeactivation2"))
        {
            GameObject.FindGameObjectWithTag("GunDeactivation2").SetActive(false);
        }
        #endregion
        DeathEffect.SetActive (true);
		this.gameObject.tag = "Dead";
        #region KilledCounter
        GameManager.Instance.killedcount = GameManager.Instance.killedcount + 1;
        #endregion
        Destroy (this.gameObject , 5);
		
	}


	#region ShootAnimation
	/// <summary>
	/// Each call flips gunenable and shows or hides Gun to match, even after death.
	/// </summary>
	public void ShootTrigger()
	{
		gunenable = !gunenable;

		if (gunenable) {
			Gun.SetActive (true);
		}
		else {
			Gun.SetActive (false);
		}
	
	}
	#endregion
}
