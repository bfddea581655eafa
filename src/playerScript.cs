using UnityEngine;

/// <summary>
/// Moves the spawn point with A and D, keeps the target at the mouse x on the ground, and fires at
/// fireRate while the mouse is held.
/// </summary>
public class playerScript : MonoBehaviour
{
    [SerializeField]
    public float xMax = 10.0f;    //width of screen
    [SerializeField]
    public float xMin = -10.0f;
    [SerializeField]
    private GameObject missileTarget;   //missile targets' position            
    [SerializeField]
    private GameObject missileSpawn;    //missile spawn position
    [SerializeField]
    private GameObject missile;         //missile prefab
    private Vector3 screenPos;          //mouse position
    private Vector3 worldPos;           //mouse position, used with targets
    private float _speed = 10.0f;       //base player speed for position
    [SerializeField]
    private float fireRate;             //fire rate of missiles
    private gameManagerScript gameManager;  //gameManagerScript component

    private float canFire;      //time when player can fire input
    private float adjustedSpeed;    //player speed scaled by frame time

    private GameObject spawned;     //temporary missile object

    private AudioSource targetAudioSource;
    [SerializeField]
    private AudioClip targetClip;       

    void Start()
    {
        if(difficultySettings.difficulty == 0)
        {
            // Seconds between shots: up to 10 per second on easy, about 3.3 on hard.
            fireRate = 0.1f;                //rapid fire for easy mode
        }
        else if(difficultySettings.difficulty == 1)
        {
            fireRate = 0.3f;                //slower for hard mode
        }

        if (missileTarget == null)
        {
            Debug.LogError("missileTarget is not assigned");
        }
        if (missileSpawn == null)
        {
            Debug.LogError("missileSpawn is not assigned");
        }
        if (missile == null)
        {
            Debug.LogError("missile Prefab is not assigned");
        }
        // -5.23 is the ground line; if the target is off it, the whole position resets to x 0.
        if (missileTarget.transform.position.y != -5.23f)
        {
            missileTarget.transform.position = new Vector3(0, -5.23f, 0);   //places missile target at ground level
        }
        gameManager = GameObject.Find("gameManager").GetComponent<gameManagerScript>(); 
        if(gameManager == null)
        {
            Debug.LogError("gameManager was not found");
        }

        // Found by the name "missileTarget", independent of the serialized missileTarget field.
        targetAudioSource = GameObject.Find("missileTarget").GetComponent<AudioSource>();
        if(targetAudioSource == null)
        {
            Debug.LogError("Could not find missile target audio source");
        }
    }

    void Update()
    {
        // Once the game is over, movement, aiming and firing all stop.
        if(gameManager.gameOver != true)    //player can't control if game is over
        {
            if (Time.time > canFire) //using time allows for restricted times the player can shoot
            {
                shootMissile();
            }

            adjustedSpeed = _speed * Time.deltaTime;

            if (Input.GetKey(KeyCode.D))
            {
                missileSpawn.transform.Translate(Vector3.right * adjustedSpeed);
            }
            if (Input.GetKey(KeyCode.A))
            {
                missileSpawn.transform.Translate(Vector3.left * adjustedSpeed);
            }
            // Clamped to fixed ±10, not to xMin and xMax.
            missileSpawn.transform.position = new Vector3(Mathf.Clamp(missileSpawn.transform.position.x, -10.0f, 10.0f), missileSpawn.transform.position.y, 0.0f);   //prevents reaching outside of screen
            missileTargetMovement();
        }
    }

    public Vector3 getMissileTargetPos()
    {
        return missileTarget.transform.position;
    }

    private void shootMissile()
    {
        // Reset on every check even without a click, so a new click may wait up to fireRate before
        // firing.
        canFire = Time.time + fireRate; //resets time for player input
        if(Input.GetKey(KeyCode.Mouse0))
        {
            spawned = Instantiate(missile, missileSpawn.transform.position, Quaternion.identity);  //missile spawned
            spawned.GetComponent<missileScript>().isEnemy(false);   //missile not enemy
        }
    }

    private void missileTargetMovement()        //mouse position based missile target
    {
        screenPos = Input.mousePosition;
        // ScreenToWorldPoint needs a depth; this one is 10 units past the near clip plane.
        screenPos.z = Camera.main.nearClipPlane + 10;
        worldPos = Camera.main.ScreenToWorldPoint(screenPos);
        missileTarget.transform.position = worldPos;
        if (missileTarget.transform.position.y != -5.23f)   //keeps position on ground
        {
            missileTarget.transform.position = new Vector3(worldPos.x, -5.23f, worldPos.z);
        }
        // y is forced first, then x is clamped; e.g. mouse at world x 12 gives (10, -5.23).
        if(missileTarget.transform.position.x > xMax)       //keeps x position within screen
        {
            missileTarget.transform.position = new Vector3(xMax, -5.23f, worldPos.z);
        }
        if(worldPos.x < xMin)
        {
            missileTarget.transform.position = new Vector3(xMin, -5.23f, worldPos.z);
        }

        // The isPlaying check stops the clip from restarting every frame, so it repeats back to
        // back while the game runs.
        if(targetAudioSource.isPlaying != true)
        {
            targetAudioSource.PlayOneShot(targetClip);  //plays audio if not currently playing
        }
    }
}
