/*
 * Lays out one marker per remaining missile, then fires a missile from its own position each time
 * a player missile enters its trigger, aiming at where that player missile was. The spawned
 * missile finds this object by the name passed to setOrigin and reads the stored target through
 * getMissileTargetPos in its own Start.
 */
using UnityEngine;

public class enemyMissilespawnScript : MonoBehaviour
{
    [SerializeField]
    private GameObject missile;
    [SerializeField]
    private GameObject missileCountMarker;
    [SerializeField]
    private int numMissiles = 10;
    private Transform missileCountContainer;
    private missileScript MS;
    private float counterSpace = 0.5f;
    private float counterX;
    private Vector3 target;

    void Start()
    {
        // Markers start 2 units left of the spawner and step right by counterSpace; with 10
        // missiles they span offsets -2 to 2.5.
        counterX = gameObject.transform.position.x - 2.0f;
        missileCountContainer = gameObject.transform.Find("missileCountContainer");
        if (missileCountContainer == null)
        {
            Debug.LogError("Could not find missileCountContainer");
        }
        if (missile == null)
        {
            Debug.LogError("No missile prefab assigned");
        }
        if (missileCountMarker == null)
        {
            Debug.LogError("No missile count marker assigned");
        }
        for (int i = 1; i <= numMissiles; i++)
        {
            var counter = Instantiate(missileCountMarker, missileCountContainer);
            counter.transform.position = new Vector3(counterX, missileCountContainer.transform.position.y, 0.0f);
            counterX += counterSpace;
        }   //instantiates # of missiles as markers

    }

    private void OnTriggerEnter(Collider other)
    {
        // Once numMissiles reaches 0, entering player missiles no longer trigger a shot.
        if(numMissiles > 0 && other.tag == "playerMissile")
        {
            // The target is stored before spawning so the new missile can read it back.
            target = other.transform.position;
            shootMissile();
        }
    }

    public Vector3 getMissileTargetPos()
    {
        return target;
    }

    private void shootMissile()
    {
        var m = Instantiate(missile, gameObject.transform.position, Quaternion.identity);
        MS = m.GetComponent<missileScript>();
        MS.isEnemy(true);   //sets missile to enemy
        MS.setOrigin(gameObject.transform.name);
        numMissiles -= 1;   //reduce total missiles
        if (missileCountContainer.childCount > 0)
        {
            // After the decrement, numMissiles is the index of the last marker: with 10 missiles,
            // the first shot removes child 9.
            Destroy(missileCountContainer.GetChild(numMissiles).gameObject); //destroy its missile count icon
        }
    }
}
