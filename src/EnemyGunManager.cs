/*
 * Shows or hides an enemy's gun or laser effect while a collider stays in its trigger. Under an
 * EnemyController, the effect follows that controller's TargetShoot flag; under an EnemyCar, it is
 * always on. When the effect is on and the collider is tagged Player or PlayerCar, it also drains
 * that collider's health or car-health image. Leaving the trigger hides the effect again, and the
 * object destroys itself once its parent enemy is dead.
 */
using UnityEngine;

public class EnemyGunManager : MonoBehaviour {
    public GameObject GunShooter;
	/// <summary>
	/// Holds the last collider seen in the trigger; StartShooting passes it to
	/// lookatcustom.Instance, so it stays null until some tagged collider has entered.
	/// </summary>
	private Transform Target;
    public GameObject FireEffect;



	void Start () {
		
	}
    /// <summary>
    /// Runs every physics step for each overlapping collider. At a fixed step of 0.02 s, a drain of
    /// 0.0005 per step removes 0.025 per second, so a full bar of 1 empties in 40 seconds.
    /// </summary>
    void OnTriggerStay(Collider Other)
    {

        // EnemyTargets only toggle the effect on objects tagged EnemyLazer that are active, and
        // they never change any health value.
        if (Other.gameObject.tag == "EnemyTargets")
        {
            Target = Other.transform;
            if (this.gameObject.tag == "EnemyLazer")
            {
                if (this.gameObject.activeInHierarchy)
                {

                    if (this.gameObject.GetComponentInParent<EnemyController>())
                    {
                        if (this.gameObject.GetComponentInParent<EnemyController>().TargetShoot)
                        {

                           
                            gameObject.GetComponent<MeshRenderer>().enabled = true;
                            gameObject.GetComponent<Animator>().enabled = true;
                            this.gameObject.GetComponent<AudioSource>().enabled = true;
                           
                        }
                        else if (!this.gameObject.GetComponentInParent<EnemyController>().TargetShoot)
                        {

                          
                            gameObject.GetComponent<MeshRenderer>().enabled = false;
                            gameObject.GetComponent<Animator>().enabled = false;
                            this.gameObject.GetComponent<AudioSource>().enabled = false;
                           
                        }
                    }

                }



            }
        }
        else if (Other.gameObject.tag == "Player")
        {
            Target = Other.transform;
            if (this.gameObject.GetComponentInParent<EnemyController>())
            {
                if (this.gameObject.GetComponentInParent<EnemyController>().TargetShoot)
                {
                    gameObject.GetComponent<MeshRenderer>().enabled = true;
                    gameObject.GetComponent<Animator>().enabled = true;
                    this.gameObject.GetComponent<AudioSource>().enabled = true;
                    // fillAmount is clamped at 0, so the drain stops at an empty bar. Other must
                    // carry a TransformerController.
                    Other.gameObject.GetComponent<TransformerController>().PlayerHealth.fillAmount = Other.gameObject.GetComponent<TransformerController>().PlayerHealth.fillAmount - 0.0005f;
                }
                else if (!this.gameObject.GetComponentInParent<EnemyController>().TargetShoot)
                {

                    gameObject.GetComponent<MeshRenderer>().enabled = false;
                    gameObject.GetComponent<Animator>().enabled = false;
                    this.gameObject.GetComponent<AudioSource>().enabled = false;

                }
            }
            else if (this.gameObject.GetComponentInParent<EnemyCar>())
            {
                gameObject.GetComponent<MeshRenderer>().enabled = true;
                gameObject.GetComponent<Animator>().enabled = true;
                this.gameObject.GetComponent<AudioSource>().enabled = true;
                Other.gameObject.GetComponent<TransformerController>().PlayerHealth.fillAmount = Other.gameObject.GetComponent<TransformerController>().PlayerHealth.fillAmount - 0.0005f;

            }

        }
        else if (Other.gameObject.tag == "PlayerCar")
        {
            Target = Other.transform;

            if (this.gameObject.GetComponentInParent<EnemyController>())
            {
                if (this.gameObject.GetComponentInParent<EnemyController>().TargetShoot)
                {
                   
                    gameObject.GetComponent<MeshRenderer>().enabled = true;
                    gameObject.GetComponent<Animator>().enabled = true;
                    this.gameObject.GetComponent<AudioSource>().enabled = true;
                    Other.gameObject.GetComponent<TransformerController>().CarHealth.fillAmount = Other.gameObject.GetComponent<TransformerController>().CarHealth.fillAmount - 0.0005f;
                }
                else if (!this.gameObject.GetComponentInParent<EnemyController>().TargetShoot)
                {

                    gameObject.GetComponent<MeshRenderer>().enabled = false;
                    gameObject.GetComponent<Animator>().enabled = false;
                    this.gameObject.GetComponent<AudioSource>().enabled = false;

                }
            }
            else if (this.gameObject.GetComponentInParent<EnemyCar>())
            {
                gameObject.GetComponent<MeshRenderer>().enabled = true;
                gameObject.GetComponent<Animator>().enabled = true;
                this.gameObject.GetComponent<AudioSource>().enabled = true;
                Other.gameObject.GetComponent<TransformerController>().CarHealth.fillAmount = Other.gameObject.GetComponent<TransformerController>().CarHealth.fillAmount - 0.0005f;

            }




        }

    }

    /// <summary>
    /// Removes this gun object as soon as the parent enemy is marked dead, several seconds before
    /// the enemy itself is destroyed.
    /// </summary>
    void Update () {
		if (this.gameObject.GetComponentInParent<EnemyController>()) {
			if (this.gameObject.GetComponentInParent<EnemyController> ().isdead) {
				Destroy (this.gameObject);
			}
		}

	}

	void StartShooting()
	{
        if (GunShooter)
        {
            GunShooter.SetActive(true);
      
                lookatcustom.Instance.Target = Target;
        
        }
    }

	public void StopShooting()
	{
		if (GunShooter) {
			GunShooter.SetActive (false);
		}
	}
    #region TriggerExit
    /// <summary>
    /// Only Player and PlayerCar exits hide the effect; when an EnemyTargets collider leaves, the
    /// effect keeps its last state.
    /// </summary>
    void OnTriggerExit(Collider Other)
    {

        if (Other.gameObject.tag == "Player")
        {
            gameObject.GetComponent<MeshRenderer>().enabled = false;
            gameObject.GetComponent<Animator>().enabled = false;
            this.gameObject.GetComponent<AudioSource>().enabled = false;
        }
        else if (Other.gameObject.tag == "PlayerCar")
        {

            gameObject.GetComponent<MeshRenderer>().enabled = false;
            gameObject.GetComponent<Animator>().enabled = false;
            this.gameObject.GetComponent<AudioSource>().enabled = false;
        }
    }
    #endregion
}
