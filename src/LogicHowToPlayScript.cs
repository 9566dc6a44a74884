/*
 * Handles the how-to-play screen. Escape either cancels an open delete-data confirmation or
 * returns to the main menu. Accepting the confirmation wipes every PlayerPrefs key before
 * reloading the menu.
 */
using UnityEngine;

using UnityEngine.SceneManagement;

public class LogicHowToPlayScript : MonoBehaviour
{
    public GameObject reassuranceMessage;

    // Update is called once per frame
    void Update()
    {
        if(Input.GetKeyDown(KeyCode.Escape) && reassuranceMessage.activeSelf){
            cancelDeletingData();
        }
        else if(Input.GetKeyDown(KeyCode.Escape)){
            changeToMainMenuScene();
        }
    }

    public void changeToMainMenuScene()
    {
        SceneManager.LoadScene("MainMenuScene");
    }

    public void checkDecision()
    {
        reassuranceMessage.SetActive(true);
    }

    public void deleteData()
    {
        // Clears coins, selections and ownership strings, so every loader falls back to its
        // default, such as "10000000" for cars.
        PlayerPrefs.DeleteAll();
        reassuranceMessage.SetActive(false);
        SceneManager.LoadScene("MainMenuScene");
    }

    public void cancelDeletingData()
    {
        reassuranceMessage.SetActive(false);
    }
}
