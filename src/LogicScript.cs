using System;
using UnityEngine;
using TMPro;
using UnityEngine.SceneManagement;

public class LogicScript : MonoBehaviour
{
    [Header("Canvas UI")]
    public int speed;
    public TMP_Text speedText;
    public GameObject speedometerHand;
    public int score;
    public TMP_Text scoreText;
    public GameObject gameOverScreen;
    public GameObject gamePausedScreen;
    public GameObject addScoreObject;
    public TMP_Text addScoreObjectText;
    public TMP_Text coinsText;
    public int coins;
    public GameObject addCoinsObject;
    public TMP_Text addCoinsObjectText;
    public bool gamePaused = false;
    public TMP_Text personalBestText;
    public int personalBest;


    [Header("Game Logic")]
    public bool playerAlive = true;

    void Start()
    {
        //When started, sets coin and personalBest variables to the data stored in the "Coins" and "PersonalBest" player preferences.
        coins = loadCoinsData();
        personalBest = loadPersonalBestData();

        //Sets playerAlive to true
        playerAlive = true;

        //Calls setCoinsText to make sure the coins are displayed correctly when the scene loads
        setCoinsText();

        //Calls setPersonalBestText to make sure the personal bests are displayed correctly when the scene loads
        setPersonalBestText();
    }

    private void Update()
    {
        //If escape is pressed, and playerAlive is true
        if (Input.GetKeyDown(KeyCode.Escape) && playerAlive == true)
        {
            //If gamePaused == false
            if (gamePaused == false)
            {
                //Sets gamePaused to true
                gamePaused = !gamePaused;

                //Sets the game timeScale to 0
                Time.timeScale = 0f;

                //Makes gamePausedScreen active
                gamePausedScreen.SetActive(true);
            }
            else
            {
                //Sets gamePaused to false
                gamePaused = !gamePaused;

                //Sets the game timeScale to 1
                Time.timeScale = 1f;

                //Makes gamePausedScreen inactive
                gamePausedScreen.SetActive(false);
            }
        }

        // Else, if escape is pressed, and playerAlive is false.
        else if (Input.GetKeyDown(KeyCode.Escape) && playerAlive == false)
        {
            changeToMainMenuScene();
        }

        //If space is pressed, and playerAlive is false
        if (Input.GetKeyDown(KeyCode.Space) && playerAlive == false)
        {
            //Calls restartGame()
            restartGame();
        }
    }

    public void changeToMainMenuScene()
    {
        //Changes the scene to the main menu
        SceneManager.LoadScene("MainMenuScene");
    }

    /// <summary>
    /// This toggles gamePaused, so call it only while the game is paused.
    /// </summary>
    public void gameContinue()
    {
        //Makes the game paused screen inactive
        gamePausedScreen.SetActive(false);

        //Sets gamePaused to false
        gamePaused = !gamePaused;

        Time.timeScale = 1f;
    }

    // Method to set speed, speedText and speedometerHand
    public void setSpeed(float x)
    {
        // Decimal rounding sends halves to the even neighbour, so 2.5 becomes 2 and 3.5 becomes 4.
        // x must be finite, because casting NaN or infinity to decimal throws.
        speed = (int)Math.Round((decimal)x);
        speedText.text = speed.ToString();
        // Rotates the needle clockwise by speed / 1.22 degrees, so a speed of 122 points it at
        // -100 degrees. The division is done in float, so the needle still turns smoothly even
        // though speed is an int.
        speedometerHand.transform.rotation = Quaternion.Euler(0, 0, -(speed / 1.22f));
    }

    // Method to add score etc.
    public void addScore() { 
        addScoreObjectText.text = "+" + speed.ToString();
        addScoreObject.SetActive(true);
        // Invoke looks the method up by name, so renaming removeAddScoreText breaks this call. The
        // delay runs on scaled time, so while paused the popup stays until play resumes. Each hit
        // schedules its own hide, so an earlier hit can hide a later popup early.
        Invoke("removeAddScoreText", 0.5f);
        // Each hit adds the speed at that moment, so a negative speed lowers the score.
        score += speed;
        scoreText.text = "Score: " + score.ToString();
    }

    // Method to remove the +__ text on hitting a car
    public void removeAddScoreText()
    {
        addScoreObject.SetActive(false);
    }


    // Method to restart game
    public void restartGame()
    {
        SceneManager.LoadScene("DrivingScene");
    }


    /// <summary>
    /// Nothing stops this from running twice, and a second call would add the coins again.
    /// </summary>
    public void gameOver()
    {
        //Makes the game over screen visible
        gameOverScreen.SetActive(true);

        //Sets playerAlive to false
        playerAlive = false;

        //Calls addCoins, adding the coins achieved this game to the total value
        addCoins();

        //Calls getPersonalBest()
        getPersonalBest();
    }

    // Method to add coins
    public void addCoins()
    {
        //Visually increases the value of addCoinsObjectText to the score achieved in the game on death / 10.
        addCoinsObjectText.text = "+" + (score / 10).ToString();

        //Activates the addCoinsObject (the thing that says the number of coins)
        addCoinsObject.SetActive(true);

        //Adds the score / 10 to the total coins value.
        coins += (score / 10);

        //Calls setCoinsText(), to set the coinsText to equal coins
        setCoinsText();

        //Calls saveCoinsData() to save the total coin value.
        saveCoinsData();
    }


    // Method to set the value of coinsText to equal coins
    public void setCoinsText()
    {
        coinsText.text = coins.ToString();
    }

    // Method to save the coins to the player preference "Coins"
    public void saveCoinsData()
    {
        // PlayerPrefs keeps this in memory until it is saved or the application quits.
        PlayerPrefs.SetInt("Coins", coins);
    }

    // Method to load the coins with the value of the playerPref with the keyString "Coins"
    public int loadCoinsData()
    {
        //Returns the value of the "Coins" PlayerPreference
        return PlayerPrefs.GetInt("Coins", 0);
    }

    public void getPersonalBest()
    {
        //If the current score is greater than the personal best
        if (score > personalBest)
        {
            //Personal best equals the new higher personal best
            personalBest = score;

            //Calls savePersonalBestData() to save the new personal best
            savePersonalBestData();

            //Sets the text to say "New personal best: x"
            personalBestText.text = "New Personal Best: " + personalBest.ToString();
        }
        else
        {
            //Sets the text to say "Personal best: x"
            personalBestText.text = "Personal Best: " + personalBest.ToString();
        }
    }

    //Method to set the personal best text
    public void setPersonalBestText()
    {
        personalBestText.text = "Personal Best: " + personalBest.ToString();
    }

    //Method to save the personal best to the player preference "PersonalBest"
    public void savePersonalBestData()
    {
        PlayerPrefs.SetInt("PersonalBest", personalBest);
    }

    //Method to load the personal best with the value of the playerPref with the keyString "PersonalBest"
    public int loadPersonalBestData()
    {
        //Returns the value of the "PersonalBest" PlayerPreference
        return PlayerPrefs.GetInt("PersonalBest", 0);
    }
}
