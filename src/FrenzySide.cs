using UnityEngine;
using UnityEngine.UI;

public class FrenzySide : MonoBehaviour {

	public Texture m_Texture;
	public int lkNumberItem;

	// Use this for initialization
	void Start () {
		ChangeAllItem();
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	public void ChangeAllItem()
	{
	}
}
