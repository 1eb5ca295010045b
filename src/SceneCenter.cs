using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Persistent singleton that loads scenes by name. GoToGameLevel appends the number, so level 3
/// loads "GameLevel3", which must be in the build settings.
/// </summary>
public class SceneCenter : MonoBehaviour {

	public static SceneCenter instance;

	private void Awake() {
		if (instance == null) {
			instance = this;
		} else {
			Destroy(gameObject);
			return;
		}
		DontDestroyOnLoad(gameObject);
	}
	public void GoToDefaultGameScene()
	{
		SceneManager.LoadScene("GameLevelDefault");
	}

	public void GoToMenuScene()
	{
		SceneManager.LoadScene("MenuGame");
	}
	public void GoToChooseScene()
	{
		SceneManager.LoadScene("ChooseMission");
	}

	public void GoToGameLevel(int level)
	{
		SceneManager.LoadScene("GameLevel" + level);
	}
}
