using UnityEngine;
using UnityEngine.UI;

public class MenuControl : MonoBehaviour
{
    public Text highScoreText;
    // Start is called before the first frame update
    void Start()
    {
        // Reads the stored high score once when the menu opens.
        highScoreText.text = ScoreCenter.instance.GetHighestScore() + "";
    }

    public void GoToChooseScene(){
        SceneCenter.instance.GoToChooseScene();
    }
}
