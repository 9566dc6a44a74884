/*
 * Public handlers for UI buttons that each load one scene by name or quit the application. The
 * scene names must match scenes included in the build settings.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class ChangeSceneScript : MonoBehaviour
{
    public void changeToDrivingScene()
    {
        SceneManager.LoadScene("DrivingScene");
    }

    public void changeToMainMenuScene()
    {
        SceneManager.LoadScene("MainMenuScene");
    }

    public void changeToGarageScene()
    {
        SceneManager.LoadScene("GarageScene");
    }

    public void changeToMapsScene()
    {
        SceneManager.LoadScene("MapsScene");
    }

    public void changeToHowToPlayScene()
    {
        SceneManager.LoadScene("HowToPlayScene");
    }

    public void quitGame()
    {
        // Application.Quit has no effect while running inside the Unity Editor.
        Application.Quit();
    }
}
