/*
 * Moves the object through mapPoints in order at the BasicCharacter's speed, and stops while the
 * character is dying. Each frame it steps toward the current point, passes the new position and a
 * signed horizontal value to Ani2DControl, then applies the position.
 */
using UnityEngine;

[RequireComponent (typeof(BasicCharacter))]
public class PointFollow : MonoBehaviour {

	public Transform[] mapPoints;
	Transform currentPoint;
	int currentNumb = 0;

	public float currentMoveSpeedOn2D;

	public BasicCharacter characterController;

	// Use this for initialization
	void Start () {
		currentPoint = mapPoints[currentNumb];

		characterController = GetComponent<BasicCharacter>();
	}
	
	// Update is called once per frame
	void Update () {
		if(characterController.isDying)
		{
			return;
		}

		// Within 0.005 units the target advances. After the last point the target stays where it
		// is, so the object rests there.
		if(Vector2.Distance(transform.position, currentPoint.position) < 0.005)
		{
			currentNumb ++;
			if(currentNumb < mapPoints.Length)
			{
				currentPoint = mapPoints[currentNumb];
			}
		}

		float myMovingSpeed = characterController.speed * Time.deltaTime;

		// The value is positive when the target lies to the left, and it is scaled by this frame's
		// step.
		currentMoveSpeedOn2D = (transform.position.x - currentPoint.position.x) * myMovingSpeed;

		Vector2 newPos = Vector2.MoveTowards(transform.position, currentPoint.position, myMovingSpeed);

		Ani2DControl myController = GetComponent<Ani2DControl>();
		myController.moveVector = newPos;
		myController.currentDirectionSpeed = currentMoveSpeedOn2D;

		transform.position = newPos;
	}
}
