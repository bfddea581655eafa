/*
 * Keeps a building between x = -10 and 10, nudges it sideways at random while it overlaps another
 * building, and plays a clip on the shared "audioManager" source when it is destroyed.
 */
using UnityEngine;

public class buildingScript : MonoBehaviour
{
    [SerializeField]
    private AudioSource source;  //source object component
    [SerializeField]
    private AudioClip clip;      //audio file to be played
   

    void Start()
    {
        source = GameObject.Find("audioManager").GetComponent<AudioSource>();
        if (source == null)
        {
            Debug.Log("Could not find audio source");
        }
    }

    private void OnTriggerStay(Collider other)
    {
        if(other.tag == "Building")
        {
            // While the overlap lasts, each physics step shifts the building by up to half a unit
            // either way until the buildings separate.
            gameObject.transform.position += new Vector3(Random.Range(-0.5f, 0.5f), 0.0f, 0.0f);
        }
    }
    
    private void Update()
    {
        if(gameObject.transform.position.x > 10.0f)
        {
            // Example: x = 10.5 plus a value from -9 to -1 lands between 1.5 and 9.5.
            gameObject.transform.position += new Vector3(Random.Range(-9.0f, -1.0f), 0.0f, 0.0f);
        }
        else if (gameObject.transform.position.x < -10.0f)
        {
            gameObject.transform.position += new Vector3(Random.Range(1.0f, 9.0f), 0.0f, 0.0f);
        }


    }

    private void OnDestroy()
    {
        source.PlayOneShot(clip);
    }
}
