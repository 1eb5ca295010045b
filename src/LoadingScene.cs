using UnityEngine;

public class LoadingScene : MonoBehaviour
{
    /// <summary>
    /// Shows the loading scene for loadingTime seconds, then goes to the menu.
    /// </summary>
    public float loadingTime = 3;
    public float currentTime;
    public bool isLoadingScene;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        currentTime += Time.deltaTime;
        if (currentTime > loadingTime && !isLoadingScene)
        {
            // The flag ensures the menu load is requested only once.
            isLoadingScene = true;
            SceneCenter.instance.GoToMenuScene();
        }
    }
}
