using UnityEngine;

public class ChooseControl : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void GoToGameLevel(int level)
    {
        // Forwards a button's level number to the shared scene loader.
        SceneCenter.instance.GoToGameLevel(level);
    }
}
