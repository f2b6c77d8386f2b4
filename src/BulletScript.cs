/*
 * Each physics step, a bullet casts a 4-unit ray along its local down axis. The first target it
 * hits is scored, starts slow motion or restores health, chosen by the hit object's tag. Holes,
 * sparks and sounds are chosen by the hit collider's physic-material friction. The isFired and
 * isPushed flags keep scoring and effects to once per life, and BulletDeath clears them when it
 * deactivates the bullet after LifeTime, which returns it to BulletPool through OnDisable. Scores
 * go to ScoreController or MenuScore on the GameController object, and menu scores are saved in
 * PlayerPrefs.
 */
using System.Collections;
using UnityEngine;

public class BulletScript : MonoBehaviour
{
    /// <summary>
    /// Filled by the raycast in FixedUpdate and read by every branch after it.
    /// </summary>
    RaycastHit Hit;
    RaycastHit HitBottles;

    public Transform metalHit;
    public Transform treeHit;
    public Transform GlassHit;

    /// <summary>
    /// Last hole spawned for each surface kind; each is parented to the hit object and destroyed
    /// after its lifetime.
    /// </summary>
    Transform metalhitGO;
    Transform treehitGO;
    Transform glasshitGO;

    public Transform DustParticle;
    Transform dustparticle;

    private bool isSmoke;

    public float Bulet_Hole_Life_Time = 10f;
    /// <summary>
    /// Hits within this world distance of a target's pivot earn 10 bonus points; with ScoreCount 5,
    /// a hit 0.008 from the pivot adds 15.
    /// </summary>
    public float TargetCenterDistance = 0.01f;
    public float SlowMotionTime = 1f;
    public float LifeTime = 3f;

    public Transform Metal_Sparks, Tree_Sparks, Glass_Sparks;

    /// <summary>
    /// Set by the first surface effect so holes, sparks and sound spawn once per life; BulletDeath
    /// clears it.
    /// </summary>
    private bool isPushed;

    AudioSource audioSource;

	public AudioClip[] MetalAudio;
	public AudioClip[] TreeAudio;
	public AudioClip[] GlassAudio;

	GameObject gamecontroller;

    /// <summary>
    /// Set when a tagged target is scored, so the tag switch acts once per life.
    /// </summary>
    private bool isFired;

    private float slowmotionTimer;
    private bool isSlowmotion;

    public AnimationClip OneUpAnimDown;
	PlayerHealth playerHealth;
    ScoreController _scoreCount;
	int menuscore;

    private void Awake()
    {
        // Found once here; every score, health and menu-score update below goes through this
        // object's components.
        gamecontroller = GameObject.FindGameObjectWithTag("GameController");
    }
    int _menuScore;
    private void Start()
    {
        // Start runs once per object, so this saved menu score is read when the bullet is first
        // created, not on each reuse from the pool.
        _menuScore = PlayerPrefs.GetInt("menuScore");
        audioSource = GetComponent<AudioSource>();
    }

    private void FixedUpdate()
    {
        // Time.deltaTime in FixedUpdate is scaled game time, so at a time scale of 0.1 the default
        // SlowMotionTime of 1 lasts about ten real seconds.
        if (isSlowmotion == true)
        {
            slowmotionTimer = slowmotionTimer + Time.deltaTime;
            if (slowmotionTimer >= SlowMotionTime)
            {
                Time.timeScale = 1f;
                isSlowmotion = false;
            }
        }


        // Does the ray intersect any objects excluding the player layer
        Ray ray = new Ray(transform.position, -transform.up);

        // Any collider within 4 units counts, and later steps keep hitting it; only the flags stop
        // repeats.
        if (Physics.Raycast(ray, out Hit, 4f))
        {
            if (isFired == false)
            {
                switch(Hit.collider.gameObject.tag)
                {
                    // Gravity lets the hit target fall, and the ShotedTarget tag matches no case,
                    // so later rays cannot score it again.
                    case "Target":
                        Hit.transform.GetComponent<Rigidbody>().useGravity = true;
                        // Measured from the hit point to the target's pivot, not to its visual
                        // center.
                        float distanceToTheCenter = Vector3.Distance(Hit.point, Hit.transform.position);
                        if (distanceToTheCenter <= TargetCenterDistance)
                        {
                            gamecontroller.GetComponent<ScoreController>().Score += Hit.collider.gameObject.GetComponent<TargetScoreCount>().ScoreCount + 10;   

                            isFired = true;
                            Hit.collider.gameObject.tag = "ShotedTarget";
                        }
                        else
                        {
                            gamecontroller.GetComponent<ScoreController>().Score += Hit.collider.gameObject.GetComponent<TargetScoreCount>().ScoreCount;

                            isFired = true;
                            Hit.collider.gameObject.tag = "ShotedTarget";
                        }
                        break;
                    // Slows the whole game to a tenth of normal speed and destroys the target one
                    // scaled second later; FixedUpdate restores normal speed.
                    case "TargetSlowMotion":
                        Hit.transform.GetComponent<Rigidbody>().isKinematic = false;
                        Time.timeScale = 0.1f;
                        Destroy(Hit.transform.gameObject, 1f);
                        isSlowmotion = true;
                        isFired = true;

                        Hit.collider.gameObject.tag = "ShotedTarget";
                        break;
                    // Plays the drop clip by its name on the target and gives the player health.
                    case "1UP_Target":
                        Hit.collider.gameObject.GetComponent<Animation>().Play(OneUpAnimDown.name);
						gamecontroller.GetComponent<PlayerHealth>().AddHealth();
                        isFired = true;
                        Hit.collider.gameObject.tag = "ShotedTarget";
                        break;
                }
            }
            // Points a spawned effect's up axis along the surface normal; shared by the metal,
            // tree and glass blocks below.
            Quaternion rotation = Quaternion.FromToRotation(Vector3.up, Hit.normal);
            // Surface kind is read from static friction: 0.7 spawns dust, 0.2 metal effects, 0.3
            // tree effects and 0.4 glass effects, and isPushed lets only the first matching block
            // run.
            if (Hit.collider.material.staticFriction == .7f && isPushed == false)
            {
                isPushed = true;
                // Subtracting a negative multiple of the normal places the effect 0.0005 units off
                // the surface. Dust takes the hit object's rotation rather than the normal-based
                // one.
                dustparticle = Instantiate(DustParticle, Hit.point - Hit.normal * -0.0005f, Hit.transform.rotation);
                Destroy(dustparticle.gameObject, 2f);
                
            }


            if (Hit.collider.material.staticFriction == .2f && isPushed == false)
            {
                isPushed = true;
                // Parenting makes the hole move with the hit object.
                metalhitGO = Instantiate(metalHit, Hit.point - Hit.normal * -0.0005f, rotation);
                metalhitGO.parent = Hit.transform;
                Destroy(metalhitGO.gameObject, Bulet_Hole_Life_Time);

                Transform sparksmetal = Instantiate(Metal_Sparks, Hit.point - Hit.normal * -0.0005f, rotation);
                Destroy(sparksmetal.gameObject, .5f);
                // Random.Range with integers excludes its maximum, so any clip in the array can
                // play.
                audioSource.PlayOneShot(MetalAudio[Random.Range(0, MetalAudio.Length)]);
                // Menu targets score only while the saved menu score is below MScore, and each new
                // total is saved to PlayerPrefs.
                if(Hit.collider.transform.tag == "MenuTarget" && _menuScore < gamecontroller.GetComponent<MenuScore>().MScore)
                {
                    isPushed = true;
                    gamecontroller.GetComponent<MenuScore>().Score += Hit.collider.transform.GetComponent<TargetScoreCount>().ScoreCount;

                    PlayerPrefs.SetInt("menuScore", gamecontroller.GetComponent<MenuScore>().Score);
                    
                    Hit.collider.transform.tag = "ShotedTarget";
                }
            }


            if (Hit.collider.material.staticFriction == .3f && isPushed == false)
            {
                isPushed = true;
                treehitGO = Instantiate(treeHit, Hit.point - Hit.normal * -0.0005f, rotation);
                treehitGO.parent = Hit.transform;
                Destroy(treehitGO.gameObject, Bulet_Hole_Life_Time);
                
                Transform sparkstree = Instantiate(Tree_Sparks, Hit.point - Hit.normal * -0.0005f, rotation);
                Destroy(sparkstree.gameObject, .8f);
                audioSource.PlayOneShot(TreeAudio[Random.Range(0, TreeAudio.Length)]);
            }


            if (Hit.collider.material.staticFriction == .4f && isPushed == false)
            {
                isPushed = true;
                // Glass holes stay 30 seconds longer than other holes.
                if (Hit.transform.tag == "Glass")
                {
                    glasshitGO = Instantiate(GlassHit, Hit.point - Hit.normal * -0.0005f, rotation);
                    glasshitGO.parent = Hit.transform;
                    Destroy(glasshitGO.gameObject, Bulet_Hole_Life_Time + 30f);
                }
                // A bottle is scored through its parent's ScoreCount, and the parent is retagged
                // so it counts once.
                if (Hit.transform.parent.tag == "Bottle")
                {
                    isPushed = true;
                    gamecontroller.GetComponent<ScoreController>().Score += Hit.transform.parent.gameObject.GetComponent<TargetScoreCount>().ScoreCount;
                    Hit.transform.parent.gameObject.tag = "ShotedTarget";
                }
                // Making the hit body non-kinematic hands it to physics so the shot can knock it
                // over.
                if (Hit.collider.GetComponent<Rigidbody>())
                {
                    Hit.collider.GetComponent<Rigidbody>().isKinematic = false;
				}
                // Frees every sibling under the shared parent so the whole group falls. It scores
                // the menu only while below MScore, and the tag changes only then.
                if (Hit.collider.transform.tag == ("BottlesDownPointMenu"))
                {
                    isPushed = true;


                    for (int child = Hit.collider.transform.parent.childCount, i = 0; i < child; i++)
                    {
                        Hit.collider.transform.parent.GetChild(i).GetComponent<Rigidbody>().isKinematic = false;

                    }

                    if(_menuScore < gamecontroller.GetComponent<MenuScore>().MScore)
                    {
                        gamecontroller.GetComponent<MenuScore>().Score += Hit.collider.transform.parent.gameObject.GetComponent<TargetScoreCount>().ScoreCount;

                        PlayerPrefs.SetInt("menuScore", gamecontroller.GetComponent<MenuScore>().Score);

                        Hit.collider.transform.tag = "ShotedTarget";
                    }
                }
                // Same release of the whole group during play; the parent's ScoreCount goes to the
                // game score, and both parent and collider are retagged.
                if (Hit.collider.transform.tag == ("BottlesDownPoint"))
                {
                    for (int child = Hit.collider.transform.parent.childCount, i = 0; i < child; i++)
                    {
                        Hit.collider.transform.parent.GetChild(i).GetComponent<Rigidbody>().isKinematic = false;

                    }

                        isPushed = true;
                    gamecontroller.GetComponent<ScoreController>().Score += Hit.transform.parent.gameObject.GetComponent<TargetScoreCount>().ScoreCount;
                    Hit.transform.parent.gameObject.tag = "ShotedTarget";
                    Hit.transform.tag = "ShotedTarget";
                    
                }
                // A glass slow-motion group is released, slows time like the TargetSlowMotion case
                // above, and is destroyed one scaled second later.
                if (Hit.collider.transform.parent.tag == ("TargetSlowMotion"))
                { 
                    for (int child = Hit.collider.transform.parent.childCount, i = 0; i < child; i++)
                    {
                        Hit.collider.transform.parent.GetChild(i).GetComponent<Rigidbody>().isKinematic = false;
                    }
                    isPushed = true;
                    Time.timeScale = 0.1f;
                    Destroy(Hit.transform.parent.gameObject, 1f);
                    isSlowmotion = true;
                    Hit.transform.parent.gameObject.tag = "ShotedTarget";
                }

                
                // Sparks and sound play for every glass hit, after the tag-specific handling.
                Transform sparksglass = Instantiate(Glass_Sparks, Hit.point - Hit.normal * -0.0005f, rotation);
                Destroy(sparksglass.gameObject, 1f);
                audioSource.PlayOneShot(GlassAudio[Random.Range(0, GlassAudio.Length)]);
            }
        }
    }

    /// <summary>
    /// Runs on first spawn and on every reuse from the pool, restarting the lifetime clock.
    /// Deactivation stops the old coroutine, so each life runs one.
    /// </summary>
    void OnEnable()
    {
        spawnTime = Time.time;

        StartCoroutine("BulletDeath");
    }
    float spawnTime;

    /// <summary>
    /// Every deactivation, including the one in BulletDeath, puts this bullet back on the pool's
    /// inactive list.
    /// </summary>
    void OnDisable()
    {
        BulletPool.Instance.Consume(this);
    }

    IEnumerator BulletDeath()
    {
        while (true)
        {
            yield return new WaitForSeconds(1f);

            // Checked once per scaled second, so a bullet lives between LifeTime and LifeTime + 1
            // seconds (3 to 4 by default), and on while the slow motion it started runs, since
            // its FixedUpdate ends that.
            if (-spawnTime + Time.time > LifeTime && !isSlowmotion)
            {
                // The rest of this step still runs, clearing the flags before the bullet can be
                // produced again; the coroutine stops at its next yield.
                gameObject.SetActive(false);
                isFired = false;
                isPushed = false;
                slowmotionTimer = 0f;

            }
            
        }
    }

    /// <summary>
    /// Draws a one-unit line in the editor along the ray's direction; the cast itself reaches 4
    /// units.
    /// </summary>
    void OnDrawGizmos()
    {
        Gizmos.color = Color.red;
        Gizmos.DrawRay(transform.position, -transform.up);
    }

}
