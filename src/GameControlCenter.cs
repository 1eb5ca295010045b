using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Runs comparison rounds. Each round shows two groups of images, each group with its own random
/// texture and a random number of visible items, and the player picks left, right or equal. A
/// correct pick adds coin score through FrenzyUICenter and renews a combo window, and a wrong pick
/// clears the combo. Update counts the window down and resets the combo when it runs out. Every
/// choice starts a new round.
/// </summary>
public class GameControlCenter : MonoBehaviour {

	public Texture[] textureArray;

	public GameObject leftSide;
	public GameObject rightSide;

	public int leftSideNumber;
	public int rightSideNumber;

	public int comboNumber = 0;

	public float currentComboTime = 0f;
	public float comboTime = 1f;

	public GameObject combodisplayLoc;


	// Use this for initialization
	private void Start () {
		ChangedItem();
	}
	
	// Update is called once per frame
	private void Update () {
		currentComboTime -= Time.deltaTime;

		if(currentComboTime < 0)
		{
			currentComboTime = 0;
			comboNumber = 0;
		}

	}

	public void ChangedItem()
	{
		var randomTexture = Random.Range(0,textureArray.Length);

		// Random Left and Right
		
		leftSideNumber = Random.Range(0,leftSide.transform.childCount);

		// Change Display

			int i = 0;
		// Children before index leftSideNumber are hidden, so the visible count is childCount
		// minus leftSideNumber. With 5 children and a value of 2, three show, and at least one
		// child always shows.
		foreach(Transform child in leftSide.transform)
		{
			
			// Change Display
			if(i < leftSideNumber)
			{
				child.gameObject.SetActive(false);
			}else
			{
				child.gameObject.SetActive(true);
			}
			i++;

			child.GetComponent<RawImage>().texture  = textureArray[randomTexture];
		}


		int randomRightTexture =0;

		// Redraws until the right texture differs from the left one, so textureArray needs at
		// least two entries for this loop to end.
		do
		{
			randomRightTexture = Random.Range(0,textureArray.Length);
		} while (randomRightTexture == randomTexture);

		rightSideNumber = Random.Range(0,rightSide.transform.childCount);

		int j = 0;
		foreach(Transform child in rightSide.transform)
		{
			
			// Change Display
			if(j < rightSideNumber)
			{
				child.gameObject.SetActive(false);
			}else
			{
				child.gameObject.SetActive(true);
			}
			j++;
			child.GetComponent<RawImage>().texture  = textureArray[randomRightTexture];
		}

		
	}

	public void ChoiceLeft()
	{
		// A smaller hidden count means more visible items, so left is the correct pick when
		// leftSideNumber is below rightSideNumber.
		if(leftSideNumber < rightSideNumber)
		{
			RightChoose();
		}
		if(leftSideNumber > rightSideNumber)
		{
			WrongChoose();
		}
		if(leftSideNumber == rightSideNumber)
		{
			WrongChoose();
		}
		ChangedItem();
	}

	public void ChoiceRight()
	{
			if(leftSideNumber < rightSideNumber)
		{
			WrongChoose();
		}
		if(leftSideNumber > rightSideNumber)
		{
			RightChoose();
		}
		if(leftSideNumber == rightSideNumber)
		{
			WrongChoose();
		}
		ChangedItem();
	}

	public void ChoiceEqual()
	{
		if(leftSideNumber > rightSideNumber)
		{
			WrongChoose();
		}
		if(leftSideNumber < rightSideNumber)
		{
			WrongChoose();
		}
		if(leftSideNumber == rightSideNumber)
		{
			RightChoose();
		}
		ChangedItem();
	}

	public void WrongChoose()
	{
		comboNumber =0;
		currentComboTime = 0;
	}

	public void RightChoose()
	{
		FrenzyUICenter.instance.GotCoinScore();

		// First Come, currentTime = 0;
		if(currentComboTime >0) comboNumber ++;

		currentComboTime = 3f;
		if(comboNumber > 3)
		{
			FloatingTextControl.CreateFloatingText("Combo "+comboNumber, combodisplayLoc.transform);
		}
	}
}
