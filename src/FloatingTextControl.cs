using UnityEngine;

public class FloatingTextControl : MonoBehaviour {

	public FloatingText floatingTextPrefab;

	public static FloatingTextControl instance;

	private void Awake() {
		instance = this;
	}

	/// <summary>
	/// Spawns the floating-text prefab at the location and shows the text on it.
	/// </summary>
	public static void CreateFloatingText(string text, Transform location)
	{
		FloatingText floatingText = Instantiate(instance.floatingTextPrefab, location.position, Quaternion.identity);
		floatingText.SetText(text);
	}
}
