/*
 * Watches two flags set by other scripts. When either flag becomes true, it shows the fade image
 * and starts a timed scene load: the game scene is reloaded on loss and the main menu on a win. It
 * also offers menu and quit actions for UI buttons.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class SceneController : MonoBehaviour
{
    [HideInInspector]
    public bool gameIsOver;
    [HideInInspector]
    public bool gameWon;

    public GameObject fadeImage;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if(gameIsOver == true)
        {
            fadeImage.SetActive(true);
            StartCoroutine(LoadGameScene());
        }

        if (gameWon == true)
        {
            fadeImage.SetActive(true);
            StartCoroutine(WinGame());
        }
    }

    IEnumerator LoadGameScene()
    {
        yield return new WaitForSeconds(2f);
        // WaitForSeconds counts scaled time, so this delay stalls if the time scale is zero.
        SceneManager.LoadScene("GameScene");
    }

    public void GoToMainMenu()
    {
        // Pausing sets the time scale to zero, so it is restored here before the menu loads.
        Time.timeScale = 1;
        SceneManager.LoadScene("MainMenu");
    }

    IEnumerator WinGame()
    {
        yield return new WaitForSeconds(1.4f);
        SceneManager.LoadScene("MainMenu");
    }

    public void QuitGame()
    {
        Application.Quit();
    }
}
