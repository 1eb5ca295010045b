using UnityEngine;

/// <summary>
/// Panel toggler used by GameCenter. It shows the backdrop with the pause or game-over panel, and
/// ResumeGame hides only the backdrop and the pause panel.
/// </summary>
public class UIPlayControl : MonoBehaviour
{
	public GameObject backDrop;
	public GameObject buttonStart;
	public GameObject pausePanel;
	public GameObject gameoverPanel;

	// Use this for initialization
	private void Start()
	{
	}

	// Update is called once per frame
	private void Update()
	{
	}

	public void DisplayPauseMenu()
	{
		backDrop.SetActive(true);
		pausePanel.SetActive(true);
	}

    public void DisplayOverPanel() {
        backDrop.SetActive(true);
        gameoverPanel.SetActive(true);
    }
	public void ResumeGame()
	{
		backDrop.SetActive(false);
		pausePanel.SetActive(false);
	}
}
