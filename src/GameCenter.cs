/*
 * Per-scene flow controller. It registers with ScoreCenter so score changes redraw textScore, and
 * it shows the pause, game-over and start UI through UIPlayControl while setting Time.timeScale.
 * The scene begins frozen at timeScale 0 until StartGame resets the score and resumes.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GameCenter : MonoBehaviour {

	public UIPlayControl uiController;
	public string nextScene;
	public Text textScore;

	// Use this for initialization
	private void Start () {
		ScoreCenter.instance.SetupGameCenter(this);

		Time.timeScale = 0;
    }
	public void UpdateGUI()
	{
		if(textScore!=null)
		{
			textScore.text = "" + ScoreCenter.instance.displayScore;
		}
	}

	public void StartGame()
	{
		ScoreCenter.instance.ResetScore();
		uiController.buttonStart.SetActive(false);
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

		Time.timeScale = 1;
	}
	public void BackToMenu()
	{
		SceneCenter.instance.GoToMenuScene();
	}

	public void OverGame()
	{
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
