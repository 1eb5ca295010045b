using UnityEngine;
using UnityEngine.UI;

public class CircleProcess : MonoBehaviour {

    public Image _bar;

	public float maxValue = 100;

	public float lkValue ;

    // Use this for initialization
    void Start () {
        
    }

	public void ValueChange(float newValue)
	{
		// The ratio wraps so the ring refills each lap, e.g. 250 of 100 becomes 2.5, then 1.5,
		// then 0.5.
		float barValue = lkValue/maxValue;
		while(barValue>1)
		{
			barValue -= 1;
		}
		_bar.fillAmount = barValue;

		
	}
	// Update is called once per frame
	void Update () {
		ValueChange(lkValue);
	}
}
