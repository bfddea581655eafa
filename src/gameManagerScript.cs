using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// Runs the countdown, score and building spawn, and offers retry or quit once gameOver is set.
/// </summary>
public class gameManagerScript : MonoBehaviour
{
    public float timeRemaining = 10.0f; //10 seconds base
    private int numBuildings = 10;      //spawn 10
    [SerializeField]
    private Text timerText;             //remaining time displayed as text
    [SerializeField]
    private Text scoreText;             //player score displayed as text    
    [SerializeField]
    private GameObject building;        //a building prefab
    [SerializeField]
    private GameObject gameOverText;    //game over text
    [SerializeField]
    private GameObject retryQuitText;
    public bool gamePaused;             //bool true if game is paused
    public bool gameOver;
    private int score;                  //player score

    private playerScript pS;            //playerscript component

    private float randXScale;           //random scale
    private float randYScale;
    private Vector3 scaleFactor;

    void Start()
    {
        gameOverText.SetActive(false);
        retryQuitText.SetActive(false);
        pS = GameObject.Find("playerManager").GetComponent<playerScript>();

        if(pS == null)
        {
            Debug.LogError("Could not find playerManager");
        }
        // Spawning reads pS.xMin and pS.xMax, so it must follow the playerManager lookup.
        SpawnBuildings();
    }

    void Update()   //if timer runs out, player loses
    {
        if(timeRemaining > 0.0f)
        {
            timerText.text = timeRemaining.ToString();  
            timeRemaining -= Time.deltaTime;
        }
        // A separate check, not else, so the frame the timer crosses zero ends the game at once;
        // afterwards it re-sets gameOver every frame.
        if(timeRemaining <= 0)
        {
            Debug.Log("Time's up");
            GameOver();
        }
        if (gameOver == true)
        {
            gameOverText.SetActive(true);
            retryQuitText.SetActive(true);
            // Polled each frame while the game is over; reloading the scene by name resets timer,
            // score and buildings, while the static difficulty survives.
            if (Input.GetKey(KeyCode.R))
            {
                SceneManager.LoadScene("GameScene");    //retry button, returns to game
            }
            else if(Input.GetKey(KeyCode.Q))
            {
                Application.Quit(); //quit button, quites game
            }
        }
    }
    private void SpawnBuildings()   //spawns building objects with some randomness
    {
        for(int i = 0; i < numBuildings; i++)
        {
            // Base y is drawn from -5.0 to -4.5.
            var go = Instantiate(building, new Vector3(Random.Range(pS.xMin, pS.xMax), Random.Range(-5.0f, -4.5f), 0), Quaternion.identity);
            // Offsets add to the prefab scale; with a prefab scale of 1, width is 0.7 to 1.5 and
            // height 0.7 to 4.0, while depth is unchanged.
            randXScale = Random.Range(-0.3f, 0.5f);
            randYScale = Random.Range(-0.3f, 3.0f);
            scaleFactor = new Vector3(randXScale, randYScale, 0.0f);
            go.transform.localScale += scaleFactor; //scale = original scale + these new values
        
        }
    }

    public void increaseScore()
    {
        score += 1;
        scoreText.text = "Score: " + score.ToString();
    }

    private void PauseGame()    
    {
        Time.timeScale = 0;//not used
    }

    private void GameOver()
    {
        gameOver = true;
    }
}
