using UnityEngine;
using UnityEngine.SceneManagement;

public class SceneTransition : MonoBehaviour {

	public string sceneToGo;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	public void GoToScene()
	{
		// sceneToGo must name a scene that is in the build, or loading fails.
		SceneManager.LoadScene(sceneToGo);
	}
}
