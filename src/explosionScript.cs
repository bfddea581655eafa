using UnityEngine;

/// <summary>
/// Grows every frame by scaleFactor on all axes, destroys itself at a difficulty-based size, and
/// removes player missiles it touches.
/// </summary>
public class explosionScript : MonoBehaviour
{
    [SerializeField]
    private float scaleFactor = 0.05f;
    private Vector3 scaleChange;        //current scale
    private Vector3 maxSize;            //max scale                    
    private AudioSource source;         //source object component
    [SerializeField]
    private AudioClip clip;             //audio file to be played

    void Start()    //difficulty based on scale
    {
       scaleChange = new Vector3(scaleFactor, scaleFactor, scaleFactor);
       // Easy caps at 1.5, hard at 3.0; growth is per frame, so its duration depends on frame
       // rate.
       if(difficultySettings.difficulty == 0)
        {
            maxSize = new Vector3(1.5f, 1.5f, 1.5f);
        }
        if (difficultySettings.difficulty == 1)
        {
            maxSize = new Vector3(3.0f, 3.0f, 3.0f);
        }

        source = GameObject.Find("audioManager").GetComponent<AudioSource>();
        if(source == null)
        {
            Debug.LogError("Could not find audio source");
        }

        source.PlayOneShot(clip);   //play audio

    }

    void Update()
    {
        Expand();
    }

    private void Expand()
    {
        gameObject.transform.localScale += scaleChange;
        // Equality ends growth, so the starting scale plus whole steps of scaleFactor must land on
        // maxSize; e.g. from 0 at 0.05, 1.5 takes 30 frames.
        if(transform.localScale == maxSize) //once maximum size is reached, object destroyed
        {
            Destroy(gameObject);
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        if(other.tag == "playerMissile")    //if player missile collides, the player missile is destroyed but not the explosion
        {
            Destroy(other.gameObject);
        }
    }
}
