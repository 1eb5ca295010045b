using UnityEngine;

public class PlayerCircleMove : MonoBehaviour {

	public Rigidbody2D rb;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		Vector2 cameraPosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);
		// Setting rb.position moves the body straight to the pointer each frame instead of moving
		// it through physics.
		rb.position =cameraPosition;
	}
}
