/*
 * Game-scene controller: play is frozen at Start until StartGame resets the score and resumes,
 * while PauseGame, ResumeGame and OverGame switch panels through CardPlayUIControl and set
 * Time.timeScale. It also runs the elapsed-time clock and shows ScoreCenter scores.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class CardPlayGUIControl : MonoBehaviour
{
    public Text scoreText;

    [HideInInspector]
    public CardPlayUIControl uiController;
    public CardPlayOverPanel overPanel;

    public string nextScene;

    public Text textScore;
    public Text textClock;

    public float timeCount;

    public GameObject backDrop;

    // Start is called before the first frame update
    void Start()
    {
        uiController = GetComponent<CardPlayUIControl>();

        timeCount = 0;

        // With timeScale 0, deltaTime is 0, so the clock and card motion stay still until
        // ResumeGame sets it to 1.
        Time.timeScale = 0;//Stop play on start
    }

    // Update is called once per frame
    void Update()
    {
        if (!backDrop.activeSelf)
        {
            timeCount += Time.deltaTime;
        }

        if (textClock != null)
        {
            // n0 rounds to whole seconds, e.g. 83.6 shows 84.
            textClock.text = timeCount.ToString("n0");
        }
    }

    public void IncreaseScore(int scoreIncrease)
    {
        ScoreCenter.instance.GetMoreScore(scoreIncrease);

        scoreText.text = ScoreCenter.instance.currentScore + "";
    }

    public void UpdateGUI()
    {
        if (textScore != null)
        {
            textScore.text = ScoreCenter.instance.displayScore + "";
        }
        if (textClock != null)
        {
            textClock.text = "" + timeCount;
        }
    }

    public void StartGame()
    {
        if (!uiController)
        {
            uiController = GetComponent<CardPlayUIControl>();
        }

        ScoreCenter.instance.ResetScore();

        uiController.startPanel.SetActive(false);
        ResumeGame();
    }

    public void PauseGame()
    {
        uiController.DisplayPauseMenu();
        Time.timeScale = 0;
    }

    public void RestartGame()
    {
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
        // Time.timeScale is global and outlives the scene load, so it is reset here; the reloaded
        // scene's Start sets it to 0 again.
        Time.timeScale = 1;
    }

    public void BackToMenu()
    {
        SceneCenter.instance.GoToMenuScene();
    }

    public void OverGame()
    {
        // The panel gets the time before its UpdateGUI so it shows the final value.
        overPanel.timeCount = timeCount;

        overPanel.UpdateGUI();
        uiController.DisplayOverPanel();
        SoundCenter.instance.GameOverSound();
        Time.timeScale = 0;
    }

    public void ResumeGame()
    {
        uiController.ResumeGame();
        Time.timeScale = 1;
    }

}
