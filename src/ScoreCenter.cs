using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Persistent score singleton: scoring calls raise currentScore, and each frame displayScore moves
/// one point toward it and asks the registered GameCenter to redraw. GameCenter registers itself in
/// its Start, and until then UpdateGUI does nothing. The best score is kept in PlayerPrefs under
/// "HighestScore" and is replaced only by a higher score.
/// </summary>
public class ScoreCenter : MonoBehaviour {

	public int currentScore;
	public int displayScore;

	public int coinScore = 10;

	public static ScoreCenter instance;

	public GameCenter gameCenter;

	private void Awake() {
		if (instance == null) {
			instance = this;
		} else {
			Destroy(gameObject);
			return;
		}
		DontDestroyOnLoad(gameObject);
	}

	// Use this for initialization
	private void Start () {
		UpdateGUI();
	}

	

	// Update is called once per frame
	private void Update () {
		if(currentScore>displayScore)
		{
			displayScore ++;
			UpdateGUI();
		}
		if(currentScore< displayScore)
		{
			displayScore --;
			UpdateGUI();
		}
	}

	public void UpdateGUI()
	{
		// Unity's bool check also treats a destroyed GameCenter as absent. This matters after a
		// scene reload, because this object persists.
		if(gameCenter)
		{
			gameCenter.UpdateGUI();
		}

	}

	public void SetupGameCenter(GameCenter gc)
	{
		gameCenter = gc;
	}

	public void GotCoinScore()
	{
		currentScore += coinScore;
	}
	public void GetMoreScore(int additionScore)
	{
		currentScore += additionScore;
	}
	public void ResetScore()
	{
		currentScore = 0;
		displayScore = 0;
		UpdateGUI();
	}
	public int GetHighestScore()
	{
		return PlayerPrefs.GetInt("HighestScore", 0);
	}
	public void SetHighestScore()
	{
		if (GetHighestScore() < currentScore) {
			PlayerPrefs.SetInt ("HighestScore", currentScore);
		}	
	}

}
