/*
 * On waking, shows ScoreCenter's current score and calls SetHighestScore.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameOverPanelScript : MonoBehaviour {

    public Text totalScore;

	void Awake () {
        totalScore.text = ScoreCenter.instance.currentScore + "";
        ScoreCenter.instance.SetHighestScore();
    }
}
