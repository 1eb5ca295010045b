/*
 * Scene switching for the menus: most targets load at once, the game scene loads asynchronously,
 * and GoToGameLevel saves the chosen level under LevelSelected before loading.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class CardPlaySceneTransition : MonoBehaviour 
{
	public string gameSceneName;
	public string menuSceneName;
	public string creditScceneName;
	public string chooseSceneName;

	public string gameLevelName;
	public void GoToDefaultGameScene()
	{
		StartCoroutine(LoadAsynchronously(gameSceneName));
	}

	IEnumerator LoadAsynchronously(string sceneName)
	{
		AsyncOperation operation = SceneManager.LoadSceneAsync(sceneName);

		// Polls once per frame, logging progress, until loading finishes.
		while(!operation.isDone)
		{
			Debug.Log(operation.progress);
			yield return null;
		}
	}

    public void GoToMenuScene()
    {
        SceneManager.LoadScene(menuSceneName);
    }

    public void GoToCreditScene()
    {
        SceneManager.LoadScene(creditScceneName);
    }

    public void GoToChooseScene()
    {
        SceneManager.LoadScene(chooseSceneName);
    }
    public void GoToGameLevel(int level)
    {
        // CardGridChallenge.LoadData reads this key to set its goal.
        PlayerPrefs.SetInt("LevelSelected", level);
        SceneManager.LoadScene(gameLevelName);
    }
}
