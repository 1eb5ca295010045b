using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Reads touch and mouse input each frame. When the first touch begins, ItemGame is spawned at that
/// point converted to world space, and every active touch is also passed to HandleTouch. When there
/// are no touches, the left mouse button is mapped to the Began, Moved and Ended phases with a
/// fixed finger id of 10. HandleTouch reads the CanvasScaler settings of GameCanvas on Began.
/// </summary>
public class GamePlayControl : MonoBehaviour
{
	public GameObject ItemGame;

	public float lkTime;
	public GameObject GameCanvas;

    private Vector2 touchOrigin = -Vector2.one;

	// Use this for initialization
	void Start()
	{

	}
	
	// Update is called once per frame
	void Update () {

		if(Input.touchCount >0)
		{
			Debug.Log("Touch On By Touch Event");
			Touch touch = Input.GetTouch(0);

			Vector2 lkPosition =  Camera.main.ScreenToWorldPoint(touch.position);

			if(touch.phase == TouchPhase.Began)
			{
				Debug.Log("Game Created: "+ItemGame);
				Instantiate(ItemGame, lkPosition, Quaternion.identity);
			}

			if(Input.GetMouseButtonDown(0))
				Debug.Log("Pressed primary button.");
		}
		foreach (Touch touch in Input.touches)
		{
			HandleTouch(touch.fingerId, Camera.main.ScreenToWorldPoint(touch.position), touch.phase);
		}




		// Mouse emulation runs only while no touches exist. On the press frame GetMouseButton is
		// already true, so Began and Moved are both sent that frame.
		if(Input.touchCount==0)
		{
			if (Input.GetMouseButtonDown (0)) {
                HandleTouch(10, Camera.main.ScreenToWorldPoint(Input.mousePosition), TouchPhase.Began);
			}
			if(Input.GetMouseButton(0))
			{
				HandleTouch(10, Camera.main.ScreenToWorldPoint(Input.mousePosition), TouchPhase.Moved);
			}

			if (Input.GetMouseButtonUp (0)) {
                HandleTouch(10, Camera.main.ScreenToWorldPoint(Input.mousePosition), TouchPhase.Ended);
			}
		}
	}

    private void HandleTouch(int touchFingerId, Vector3 touchPosition, TouchPhase touchPhase) {
        switch(touchPhase)
        {
            case TouchPhase.Began:

                Vector2 worldPosition = GameCanvas.GetComponent<CanvasScaler>().referenceResolution;
                Vector2 referenceResolution = GameCanvas.GetComponent<CanvasScaler>().referenceResolution;
                float defaultSpriteDPI = GameCanvas.GetComponent<CanvasScaler>().defaultSpriteDPI;

                Vector2 lkPosition = touchPosition;

            break;
            case TouchPhase.Moved:

            break;

            case TouchPhase.Stationary:

            break;

            case TouchPhase.Ended:

            break;

        }
    }

    public void lkCreateItem(Vector2 lkPosition)
    {
        Instantiate(ItemGame, lkPosition, Quaternion.identity);
    }
}
