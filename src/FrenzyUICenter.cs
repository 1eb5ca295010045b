/*
 * Persistent singleton score display: scoring calls raise currentScore, and each frame
 * displayScore moves one point toward it and redraws the score and combo labels. Adding score also
 * hides guideText. The best score is kept in PlayerPrefs under "HighestScore" and is replaced only
 * by a higher current score. Each frame it also adds elapsed time to the lkValue of the
 * CircleProcess on circleProcessBar.
 */
using UnityEngine;
using UnityEngine.UI;

public class FrenzyUICenter : MonoBehaviour {

	public int currentScore;
	public int displayScore;

	public Text scoreText;
	public Text guideText;
	public Text comboText;

	public GameObject circleProcessBar;

	public int coinScore = 10;

	public static FrenzyUICenter instance;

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

		circleProcessBar.GetComponent<CircleProcess>().lkValue += Time.deltaTime;
	}

	public void UpdateGUI()
	{
		scoreText.text = ""+(displayScore);
		// The combo label comes from the shown score by integer division, so a displayed 25 reads
		// "Combo 2".
		comboText.text = "Combo "+(displayScore/10);
	}

	public void GotCoinScore()
	{
		GetMoreScore(coinScore);
	}
	public void GetMoreScore(int additionScore)
	{
		currentScore += additionScore;
		guideText.gameObject.SetActive(false);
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
