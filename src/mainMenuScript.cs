using UnityEngine;
using UnityEngine.SceneManagement;

//script for all the in game buttons and menu
public static class difficultySettings
{
    /// <summary>
    /// 0 is easy and 1 is hard; being static it survives scene loads, and it stays 0 (easy) if
    /// never set.
    /// </summary>
    public static int difficulty;   //difficulty binary value, can be accessed by all scripts
}

public class mainMenuScript : MonoBehaviour
{

    public void startGame()
    {
        // Loads the next scene in build order, so the game scene must follow the menu.
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex + 1);
    }

    public void setEasy()
    {
        difficultySettings.difficulty = 0;
    }

    public void setHard()
    {
        difficultySettings.difficulty = 1;
    }
}
