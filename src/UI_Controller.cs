/*
 * Runs the pause menu. The Pause button freezes time and opens the menu with Resume selected.
 * Choosing main menu swaps Resume for a Yes/No confirmation, and No puts the original layout back.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class UI_Controller : MonoBehaviour
{
    public GameObject pauseMenu;

    public Button mainMenu;
    public Button resume;

    public Button yes;
    public Button no;

    Vector2 initialMenuPosition;

    bool paused;

    // Start is called before the first frame update
    void Start()
    {
        // Saved so that No can move the main menu button back to its starting position.
        initialMenuPosition = mainMenu.transform.position;
    }

    // Update is called once per frame
    void Update()
    {
        // The paused flag makes extra Pause presses do nothing; only ResumeGame clears it.
        if(Input.GetButtonDown("Pause") && !paused)
        {
            PauseGame();
        }
    }

    public void PauseGame()
    {
        Time.timeScale = 0f;
        pauseMenu.SetActive(true);
        // The current selection is cleared first so that Select on Resume takes effect and shows
        // its highlight.
        FindObjectOfType<EventSystem>().SetSelectedGameObject(null);
        resume.Select();

        paused = true;
    }

    public void ResumeGame()
    {
        pauseMenu.SetActive(false);
        Time.timeScale = 1f;

        paused = false;
    }

    public void ShowYesNo()
    {
        // The disabled main menu button moves into the hidden Resume button's spot while Yes and
        // No are shown.
        mainMenu.transform.position = resume.transform.position;
        mainMenu.interactable = false;

        resume.gameObject.SetActive(false);
        yes.gameObject.SetActive(true);
        no.gameObject.SetActive(true);

        yes.Select();
    }

    public void No()
    {
        mainMenu.transform.position = initialMenuPosition;
        mainMenu.interactable = true;

        resume.gameObject.SetActive(true);
        yes.gameObject.SetActive(false);
        no.gameObject.SetActive(false);

        resume.Select();
    }

}
