/*
 * Tracks the player car's health and ends the run when it reaches zero. Hitting an "EnemyCar"
 * costs 1000 at once, and staying against a "wall" costs 1000 per physics step after half a
 * second. GameOver stops the engine sound, plays the crash sound and effects, freezes the car and
 * disables control. Setting crash stops both collision handlers from dealing further damage.
 */
using UnityEngine;

public class HeroCar : MonoBehaviour {
         
    public bool crash;
    CarControllerV2 carControl;
	/// <summary>
	/// The count is reset on every new collision, so each fresh contact restarts the half-second
	/// grace.
	/// </summary>
	float stayTime = 0f;
    public ParticleSystem fireEffect;
    public float maxHealth;
    private float curHealth;
	public UISprite healthSprite;
	
	void Awake()
    {
        carControl = GetComponent<CarControllerV2>();
    }

    void Start()
    {
        curHealth = maxHealth;
    }

   public void Damage(int dmg, Vector3 pos)
    {
        Debug.Log(curHealth);
        // Example: with maxHealth 3000, three enemy hits take health to 0 and trigger GameOver.
        curHealth -= dmg;
        if(curHealth <= 0f)
        {
            curHealth = 0f;
            GameOver(pos);
        }
        
    
    }

    void OnCollisionEnter(Collision collision)
    {
        if(!crash)
        {
            if (collision.transform.tag == "EnemyCar")
            {
                // Integer Random.Range gives 3000 to 5999, spinning the struck car about its x
                // axis.
                collision.rigidbody.AddTorque(new Vector3(Random.Range(3000, 6000), 0, 0));
                Damage(1000, collision.contacts[0].point);
            }
        }
		stayTime = 0f;
    }
 void OnCollisionStay(Collision collisionInfo) { 
    if(!crash)
    {
	         if (collisionInfo.transform.tag == "wall")
            {
				// Seconds along the wall: damage starts after 0.5 s of contact.
				stayTime += Time.deltaTime;
				if(stayTime > 0.5f)
				{
                	// Once past 0.5 s, this fires on every stay callback, so scraping drains
                	// health quickly.
                	Damage(1000, collisionInfo.contacts[0].point);
				}
             } 
    }
    }

	
	public void GameOver(Vector3 pos)
    {
        carControl.StopSound();
        SoundManager.Instance.PlayCrashSound();
        // The collision handlers check this flag, which stops further damage.
        crash = true;
        rigidbody.velocity = Vector3.zero;
		PSManager.Instance.PlayCrashEffect(pos);

        if (!fireEffect.isPlaying)
        {
            fireEffect.Play();
        }
        
        
        carControl.canControl = false;
        rigidbody.velocity = Vector3.zero;
    }
}
