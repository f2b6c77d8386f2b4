/*
 * Drives an automatic weapon with a fixed magazine. A press fires only when no pop-up is open, the
 * previous shot animation has finished and the magazine isn't empty. A shot plays a random
 * animation pair on the gun and hands, launches a pooled bullet and casing, plays a sound and
 * shows the muzzle flash for about 0.2 s. When shotcount reaches BulletCount, Reload runs every
 * frame until the hands reload clip has played through. Holding the button for 1.5 s forces a
 * reload.
 */
using UnityEngine;
using Immersv;

public class GunAvtomateShooting : MonoBehaviour
{
    public Transform Bullet;
    public Transform BulletSpawnPoint;
    public Transform Pivot;
    public Transform BulletSparks;
    public Transform BulletSleeve;

    public Transform MuzzelFlash;

    public Transform TracerParticlePrefab;

    public float BulleSpeed;
    public float SleeveSpeed = 1f;


    public AudioClip[] ShootingAudio;
    public AudioClip[] ReloadNoise;

    /// <summary>
    /// Seconds left before the next shot is allowed; set to the length of the shot animation, so
    /// shots never overlap.
    /// </summary>
    float burstTime = 0;

    /// <summary>
    /// Shots fired from the current magazine. With BulletCount 8, firing is allowed while it is 0
    /// to 7. Start sets it to BulletCount, so the first frames run a full reload.
    /// </summary>
    int shotcount;

    /// <summary>
    /// Seconds into the reload in progress; 0 means no reload is running, which the hold-to-reload
    /// check relies on.
    /// </summary>
    float _reloadTime = 0;

    public AnimationClip[] Animations;
    public AnimationClip ReloadAnim;
    private Animation anim;



    public Transform Hands;
    public Transform MagazinAnim;
    public AnimationClip[] HandsAnimations;
    public AnimationClip HandsReloadAnim;

    public Transform Magazin;
    public Transform MagazinSpawnPoint;

    public GameObject MagazinPrefab;

    public Transform AKSMagazin;

    public AnimationClip HandsUpAnim;

    /// <summary>
    /// Lets the one-time part of Reload (sound, dropped magazine) run only on the first frame of
    /// each reload.
    /// </summary>
    bool _magazin = false;
    
    /// <summary>
    /// One index used for both Animations and HandsAnimations, so the two arrays must match in
    /// order, and HandsAnimations must be at least as long.
    /// </summary>
    int randAnimIndex;

    Animation animHands;

    AudioSource audioSource;
    
    /// <summary>
    /// Seconds the muzzle flash has been shown; each shot resets it to 0.
    /// </summary>
    float _mflightTimeout = 0.2f;

    bool fire = false;

    public GameObject PopUp;
    
    /// <summary>
    /// Real time of the last press. realtimeSinceStartup ignores timeScale, so the 1.5 s hold is
    /// wall-clock time.
    /// </summary>
    float fireButtonDownTime;

    bool _ispress;

    public float MF_Light_intensivity = 5f;
    public float Bust_Rate = 0.1f;

    public int BulletCount = 8;

    void Awake()
    {
        MuzzelFlash.gameObject.SetActive(false);
    }

    void Start()
    {
        audioSource = GetComponent<AudioSource>();
        animHands = Hands.GetComponent<Animation>();
        anim = GetComponent <Animation>();
        shotcount = BulletCount;

        Magazin.GetComponent<MeshRenderer>().enabled = false;
        
    }

    void Update()
    {

        
        if (Input.GetMouseButtonDown(0) || Input.GetButtonDown("Fire1") || GvrViewer.Instance.Triggered)
        {
            fireButtonDownTime = Time.realtimeSinceStartup;

        }
        else if (Input.GetMouseButton(0) && _reloadTime == 0 && !_ispress && Time.realtimeSinceStartup - fireButtonDownTime >= 1.5f
            || Input.GetButton("Fire1") && _reloadTime == 0 && !_ispress && Time.realtimeSinceStartup - fireButtonDownTime >= 1.5f
            || GvrViewer.Instance.Triggered && _reloadTime == 0 && !_ispress && Time.realtimeSinceStartup - fireButtonDownTime >= 1.5f)
        {
            shotcount = BulletCount;
            fireButtonDownTime = Time.realtimeSinceStartup;
            _magazin = false;
            _ispress = true;
            
        }

        if (Input.GetMouseButtonUp(0) || Input.GetButtonUp("Fire1") || GvrViewer.Instance.Triggered)
        {
            _ispress = false;
        }


        if (burstTime > 0)
        {
            burstTime -= Time.deltaTime;
        }

        bool popUpActive = PopUp.activeInHierarchy;

        // Example with BulletCount 8: after 8 shots shotcount is 8, this test fails, and the check
        // below starts the reload in the same frame.
        if ((Input.GetMouseButtonDown(0) && !popUpActive && burstTime <= 0 && shotcount < BulletCount
            || Input.GetButtonDown("Fire1") && !popUpActive && burstTime <= 0 && shotcount < BulletCount
            || GvrViewer.Instance.Triggered && !popUpActive && burstTime <= 0 && shotcount < BulletCount)) 
        {
            randAnimIndex = Random.Range(0, Animations.Length);

            anim.Play(Animations[randAnimIndex].name);
            animHands.Play(HandsAnimations[randAnimIndex].name);

            // A 0.3 s clip blocks the next shot for 0.3 s.
            burstTime = Animations[randAnimIndex].length;

            Fire();

            audioSource.PlayOneShot(ShootingAudio[Random.Range(0, ShootingAudio.Length)]);

            _mflightTimeout = 0;

            fire = true;

            shotcount++;
            
            _magazin = false;
        }
        if (shotcount >= BulletCount)
        {

            Reload();


        }


        // The flash stays on from the shot until the timer passes 0.2 s, about 12 frames at 60
        // fps.
        if (_mflightTimeout <= 0.2f && fire == true)
        {
            _mflightTimeout += Time.deltaTime;

            MuzzelFlash.gameObject.SetActive(true);
         
        }
        else
        {
            
            fire = false;

            MuzzelFlash.gameObject.SetActive(false);
         
        }
    }

    void Fire()
    {
        
        // Pooled objects may keep an old velocity, so it is zeroed before the new push. The small
        // x/y jitter, within ±0.003, spreads the shots slightly.
        Rigidbody Bulletclone = BulletPool.Instance.Produce().GetComponent<Rigidbody>();
        Bulletclone.velocity = Vector3.zero;
        Bulletclone.transform.position = BulletSpawnPoint.transform.position + new Vector3(Random.Range(-0.003f, 0.003f), Random.Range(-0.003f, 0.003f), 0);
        Bulletclone.transform.rotation = BulletSpawnPoint.transform.rotation;
        // VelocityChange sets speed regardless of mass: BulleSpeed * 20 along the spawn point's
        // negative up axis.
        Bulletclone.AddForce(-BulletSpawnPoint.transform.up * BulleSpeed * 20, ForceMode.VelocityChange);

        Rigidbody Sleeveclone = PoolObject.Instance.Produce().GetComponent<Rigidbody>();
        Sleeveclone.velocity = Vector3.zero;
        Sleeveclone.transform.position = BulletSparks.transform.position;
        Sleeveclone.transform.rotation = BulletSparks.transform.rotation;
        // With int arguments Random.Range(2, 3) returns 2, so the casing gets 2 * SleeveSpeed.
        Sleeveclone.AddForce(BulletSparks.transform.up * SleeveSpeed * Random.Range(2, 3), ForceMode.VelocityChange);

    }
    
    /// <summary>
    /// Called every frame while the magazine is full. _reloadTime adds up deltaTime. With a 2 s
    /// hands clip, the held magazine is hidden after 1.8 s, and after 2 s shotcount and _reloadTime
    /// go back to 0 and the fitted magazine shows again.
    /// </summary>
    void Reload()
    {

        if (_magazin == false)
        {
            audioSource.PlayOneShot(ReloadNoise[Random.Range(0, ReloadNoise.Length)]);
            AKSMagazin.GetComponent<MeshRenderer>().enabled = false;
            // The dropped magazine is a separate object that destroys itself after 1 s.
            GameObject ObjMagazin = Instantiate(MagazinPrefab, MagazinSpawnPoint.transform.position, MagazinSpawnPoint.transform.rotation);
            Destroy(ObjMagazin, 1);

            Magazin.GetComponent<MeshRenderer>().enabled = true;
            _magazin = true;
        }


        anim.Play(ReloadAnim.name);
        animHands.Play(HandsReloadAnim.name);

        _reloadTime += Time.deltaTime;
        if (_reloadTime > HandsReloadAnim.length - 0.2f)
        {
            Magazin.GetComponent<MeshRenderer>().enabled = false;
        }
        if (_reloadTime > HandsReloadAnim.length) {
            shotcount = 0;
            _reloadTime = 0;
            AKSMagazin.GetComponent<MeshRenderer>().enabled = true;
        }
    }
}
