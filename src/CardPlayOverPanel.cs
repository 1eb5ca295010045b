using UnityEngine;
using UnityEngine.UI;

public class CardPlayOverPanel : MonoBehaviour
{
    public float timeCount;
    public Text timeText;
    public Text scoreText;
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
    /// <summary>
    /// Shows elapsed seconds rounded to a whole number and the current score.
    /// </summary>
    public void UpdateGUI()
    {
        timeText.text = timeCount.ToString("n0");
        scoreText.text = ScoreCenter.instance.currentScore + "";
    }
}
