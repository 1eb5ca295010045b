/*
 * Shows and hides the game scene's overlay panels, with frontDrop shown under the pause and game
 * over panels and hidden on resume.
 */
using UnityEngine;

public class CardPlayUIControl : MonoBehaviour
{
    public GameObject backDrop;
    public GameObject frontDrop;
    public GameObject startPanel;
    public GameObject pausePanel;
    public GameObject gameoverPanel;

    void Start()
    {

    }

    public void DisplayPauseMenu()
    {
        frontDrop.SetActive(true);
        pausePanel.SetActive(true);
    }

    public void DisplayOverPanel()
    {
        pausePanel.SetActive(false);
        frontDrop.SetActive(true);
        gameoverPanel.SetActive(true);
    }

    public void ResumeGame()
    {
        frontDrop.SetActive(false);
        pausePanel.SetActive(false);
    }
}
