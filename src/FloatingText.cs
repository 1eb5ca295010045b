/*
 * Destroys its own object once the animator's current layer-0 clip has played through, and sets
 * the text of the Text on the animator's object.
 */
using UnityEngine;
using UnityEngine.UI;

public class FloatingText : MonoBehaviour {

	public Animator animator;

	UnityEngine.UI.Text damageText;

	void OnEnable()
	{
		AnimatorClipInfo[ ] clipInfo = animator.GetCurrentAnimatorClipInfo(0);

		Destroy(gameObject, clipInfo[0].clip.length);
		damageText = animator.GetComponent<Text>();
	}

	public void SetText(string text)
	{
		damageText.text = text;
	}
}
