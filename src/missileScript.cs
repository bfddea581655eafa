using UnityEngine;

/// <summary>
/// Shared by player and enemy missiles: flight, collisions and neutralisation.
/// </summary>
public class missileScript : MonoBehaviour
{
    private bool _isEnemyMissile;    //used to differentiate player and enemy missiles

    [SerializeField]
    private playerScript pS;          //playerscript component
    [SerializeField]
    private enemyMissilespawnScript eMS; //enemyMissilespawn component
    [SerializeField]
    private gameManagerScript gS;       //gameManagerScript component
    [SerializeField]
    private GameObject explosionPrefab; //explosion prefab
    private Vector3 missileTargetPos;   //target position
    private string origin;              //name of spawn location, used for enemy missiles
    private float speed;                //missile travel speed

    private AudioSource source;         //source object component
    [SerializeField]
    private AudioClip clip;             //audio file to be played

    private int health = 1;             //missiles destroyed after 1 hit

    private float a;
    private float d;
    private float endRot;   //unused for adding rotation

    /// <summary>
    /// Start runs after the spawner's Instantiate call returns, so isEnemy and setOrigin, set
    /// straight after spawning, are in place before this reads them.
    /// </summary>
    void Start()
    {
        // Any other difficulty value leaves speed at 0 and the missile never moves.
        if(difficultySettings.difficulty == 0)  //difficulty based speed
        {
            speed = 5.0f;
        }
        else if(difficultySettings.difficulty == 1)
        {
            speed = 4.0f;
        }

        gS = GameObject.Find("gameManager").GetComponent<gameManagerScript>();
        if(gS == null)
        {
            Debug.LogError("Could not gind gameManager");
        }
        source = GetComponent<AudioSource>();
        if (source == null) //check to see if the source is null, this should not happen
        {
            Debug.LogError("Could not find audio source; should be same source on missileprefab");
        }
        if (explosionPrefab == null) //check to see if the explosion is null, this should not happen
        {
            Debug.LogError("No explosion prefab is assigned");
        }

        if (_isEnemyMissile == false)    //assigns player "tag" to missiles to distinguish when they collide
        {
            transform.gameObject.tag = "playerMissile";
            pS = GameObject.Find("playerManager").GetComponent<playerScript>();
            if(pS == null)
            {
                Debug.LogError("Could not find playerManager");
            }
            // The target is copied once at spawn, so later mouse movement does not steer the
            // missile.
            missileTargetPos = pS.getMissileTargetPos();    //get player target position
        }

        else if (_isEnemyMissile == true)    //assigns enemy "tag" to missiles to distinguish when they collide
        {
            transform.gameObject.tag = "enemyMissile";
            // Copies the spawner's current target, which is the position of the last player
            // missile to enter its trigger.
            eMS = GameObject.Find(origin).GetComponent<enemyMissilespawnScript>();
            if (eMS == null) //check to see if the enemyMS is null, this should not happen
            {
                Debug.LogError("Could not find enemyMissilespawnScript; should be on self");
            }
            missileTargetPos = eMS.getMissileTargetPos();   //get enemy target position
        }
        
        Vector3 missileDir = missileTargetPos - transform.position; //points straight towards target
        // Heading angle from the +x axis plus 90; e.g. a target straight above gives 90, so
        // rotation is 180.
        float missileRot = Mathf.Atan2(missileDir.y, missileDir.x) * Mathf.Rad2Deg;
        transform.rotation = Quaternion.AngleAxis(missileRot + 90, Vector3.forward);    //faces front towards target

        source = GetComponent<AudioSource>();
        source.PlayOneShot(clip);   //play audio when spawned
    }

    
    void Update()
    {
        missileMove();
        // Health is checked after moving, so a missile that arrives or is hit is removed in the
        // same frame.
        neutralized();
    }

    private void missileMove()
    {
        // MoveTowards never overshoots, so the position becomes exactly the target and the arrival
        // check can match.
        transform.position = Vector3.MoveTowards(transform.position, missileTargetPos, speed * Time.deltaTime);
        // Only enemy missiles end on arrival; player missiles stay until they hit a building or
        // the ground.
        if (_isEnemyMissile == true && transform.position == missileTargetPos) //when missiles reach their destination they are neutralized
        {
            decreaseHealth(1);
        }
    }

    private void OnTriggerEnter(Collider other) //checks on collision
    {
        if(_isEnemyMissile == false)    //missiles effects on enemy missiles and objects
        {
            if(other.tag == "Building")
            {
                Destroy(other.gameObject);
                gS.increaseScore();             //player gets points for destroying a building
                decreaseHealth(1);
            }
            else if(other.tag == "ground")
            {
                decreaseHealth(1);
            }

        }
        else if(_isEnemyMissile == true)       //missiles effects on player missiles
        {
            if (other.tag == "playerMissile")
            {
                var mS = other.GetComponent<missileScript>();
                // Both missiles lose their single health point; only the enemy one spawns an
                // explosion.
                mS.decreaseHealth(1);           //health = 0, missile neutralized
                decreaseHealth(1);
            }
        }
    }

    public void decreaseHealth(int dmg)
    {
        // Health only falls and neutralized acts at zero or below, so extra hits in one frame
        // change nothing.
        health -= dmg;
    }

    private void neutralized()  //neutralized operation depends on missile type
    {
        if(health <= 0)
        {
            if(_isEnemyMissile == true)
            {
                // The explosion in turn destroys player missiles it touches.
                Instantiate(explosionPrefab, transform.position, Quaternion.identity);  //neutralization of enemy missile spawns an explosion
            }
            Destroy(gameObject);
        }
    }

    public void setOrigin(string og)  //assigns an origin for enemy missiles only
    {
        origin = og;
    }

    public void isEnemy(bool side)  //assigns missile types
    {
        _isEnemyMissile = side;
    }

    private void setHealth(int hp)      //not used
    {
        health = hp;
    }

    public float getSpeed()
    {
        return speed;
    }
}
